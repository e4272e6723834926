/*
 * Carries a result byte and one inline DB_HERO_DATA, then a long array of hero IDs and an item
 * array, each with a count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RankUp : ProtocolBase
    {
        public M2C_RankUp() { ID = ProtocolID.M2C_RankUp; }

        public byte result;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
        public long[] HerolUniqIDs = new long[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
