/*
 * Message with a byte type, a RANKING_DATA champion record, a champion talk string starting as
 * string.Empty, and DB_POINT_COLLECTION_DATA, all non-null at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPointCollection : ProtocolBase
    {
        public M2C_GetPointCollection() { ID = ProtocolID.M2C_GetPointCollection; }

        public byte type;
        public RANKING_DATA cChampionData = new RANKING_DATA();
        public string sChampionTalk = string.Empty;
        public DB_POINT_COLLECTION_DATA PointCollectionData = new DB_POINT_COLLECTION_DATA();
    }
}
