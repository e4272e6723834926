/*
 * Message pairing a PVP_BATTLE_DATA record and a PVE_BATTLE_DATA record, both created new, with no
 * result field.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPvPAndPvEData : ProtocolBase
    {
        public M2C_GetPvPAndPvEData() { ID = ProtocolID.M2C_GetPvPAndPvEData; }

        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
        public PVE_BATTLE_DATA playerPvEData = new PVE_BATTLE_DATA();
    }
}
