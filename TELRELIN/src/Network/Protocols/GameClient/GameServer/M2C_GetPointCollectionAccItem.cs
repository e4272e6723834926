/*
 * Message with a byte result, a uint item_id, DB_POINT_COLLECTION_DATA, two resource blocks, and
 * item and hero arrays. It mirrors M2C_GetActivityAccItem, with point-collection data in place of
 * the activity record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPointCollectionAccItem : ProtocolBase
    {
        public M2C_GetPointCollectionAccItem() { ID = ProtocolID.M2C_GetPointCollectionAccItem; }

        public byte result;
        public uint item_id;
        public DB_POINT_COLLECTION_DATA PointCollectionData = new DB_POINT_COLLECTION_DATA();
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
