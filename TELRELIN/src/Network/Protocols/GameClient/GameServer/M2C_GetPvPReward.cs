/*
 * Message with a byte result, an M2C_AccResData block and a PVP_BATTLE_DATA record, all created
 * fresh at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPvPReward : ProtocolBase
    {
        public M2C_GetPvPReward() { ID = ProtocolID.M2C_GetPvPReward; }

        public byte result;
        public M2C_AccResData AccResData = new M2C_AccResData();
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}
