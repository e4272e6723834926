/*
 * Message with a byte result and an M2C_PointsData block, which is created as a new instance on
 * construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_BattleRebirth : ProtocolBase
    {
        public M2C_BattleRebirth() { ID = ProtocolID.M2C_BattleRebirth; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}
