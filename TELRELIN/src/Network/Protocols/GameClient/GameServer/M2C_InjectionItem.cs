/*
 * Message with a byte result, an M2C_SelfData block and a DB_ITEM_DATA array, both non-null at
 * construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_InjectionItem : ProtocolBase
    {
        public M2C_InjectionItem() { ID = ProtocolID.M2C_InjectionItem; }

        public byte result;
        public M2C_SelfData mySelfData = new M2C_SelfData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
