/*
 * Message carrying a byte result, one hero's DB_HERO_DATA and a DB_ITEM_DATA array that starts
 * empty, not null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AwakeningRankUp : ProtocolBase
    {
        public M2C_AwakeningRankUp() { ID = ProtocolID.M2C_AwakeningRankUp; }

        public byte result;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
