/*
 * Carries a result byte and a DB_ITEM_DATA array with its count, then an M2C_AccResData packed
 * inline.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SellItem : ProtocolBase
    {
        public M2C_SellItem() { ID = ProtocolID.M2C_SellItem; }

        public byte result;
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}
