/*
 * Carries a result byte followed by one PVP_BATTLE_DATA record, written inline as its fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SetPvPTeam : ProtocolBase
    {
        public M2C_SetPvPTeam() { ID = ProtocolID.M2C_SetPvPTeam; }

        public byte result;
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}
