/*
 * Message with a byte result and a DB_POINT_COLLECTION_HERO array, defHero, which starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPointCollectionDef : ProtocolBase
    {
        public M2C_GetPointCollectionDef() { ID = ProtocolID.M2C_GetPointCollectionDef; }

        public byte result;
        public DB_POINT_COLLECTION_HERO[] defHero = new DB_POINT_COLLECTION_HERO[0];
    }
}
