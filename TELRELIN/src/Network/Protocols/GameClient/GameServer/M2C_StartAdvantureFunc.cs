/*
 * Carries a result byte and three arrays with counts (adventures, heroes, items). An inline
 * M2C_AccResData and an M2C_PointsData written as its two ints follow; the order here is the wire
 * order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_StartAdvantureFunc : ProtocolBase
    {
        public M2C_StartAdvantureFunc() { ID = ProtocolID.M2C_StartAdvantureFunc; }

        public byte result;
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}
