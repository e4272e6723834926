/*
 * Message with a byte result and a DB_ITEM_DATA array that starts empty rather than null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetExplodeData : ProtocolBase
    {
        public M2C_GetExplodeData() { ID = ProtocolID.M2C_GetExplodeData; }

        public byte result;
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
