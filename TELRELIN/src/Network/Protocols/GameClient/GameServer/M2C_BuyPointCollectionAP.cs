/*
 * Message with a byte result plus three payloads: M2C_PointsData, a DB_ITEM_DATA array and
 * DB_POINT_COLLECTION_DATA, all non-null at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_BuyPointCollectionAP : ProtocolBase
    {
        public M2C_BuyPointCollectionAP() { ID = ProtocolID.M2C_BuyPointCollectionAP; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_POINT_COLLECTION_DATA PointCollectionData = new DB_POINT_COLLECTION_DATA();
    }
}
