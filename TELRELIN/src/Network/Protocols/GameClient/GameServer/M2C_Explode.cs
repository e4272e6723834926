/*
 * Message with a byte result, a long array of hero unique IDs and a DB_ITEM_DATA array, both empty
 * by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_Explode : ProtocolBase
    {
        public M2C_Explode() { ID = ProtocolID.M2C_Explode; }

        public byte result;
        public long[] HerolUniqIDs = new long[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
