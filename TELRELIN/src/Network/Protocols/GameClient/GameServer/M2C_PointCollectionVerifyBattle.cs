/*
 * Carries a result byte, then an M2C_SelfData written as only its SelfData record, since its ID is
 * a property and is skipped. Then come two arrays with u32 counts, an M2C_AccResData and a
 * DB_POINT_COLLECTION_DATA, all inline in this order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PointCollectionVerifyBattle : ProtocolBase
    {
        public M2C_PointCollectionVerifyBattle() { ID = ProtocolID.M2C_PointCollectionVerifyBattle; }

        public byte result;
        public M2C_SelfData mySelfData = new M2C_SelfData();
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
        public DB_POINT_COLLECTION_DATA PointCollectionData = new DB_POINT_COLLECTION_DATA();
    }
}
