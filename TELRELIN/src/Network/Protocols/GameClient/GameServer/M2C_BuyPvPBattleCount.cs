/*
 * Message with a byte result, an M2C_PointsData block and a PVP_BATTLE_DATA record, both created
 * fresh when the message is constructed.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_BuyPvPBattleCount : ProtocolBase
    {
        public M2C_BuyPvPBattleCount() { ID = ProtocolID.M2C_BuyPvPBattleCount; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
    }
}
