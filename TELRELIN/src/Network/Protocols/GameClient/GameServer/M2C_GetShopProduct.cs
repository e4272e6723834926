/*
 * Message with a byte ProductType and a DB_SHOP_ITEM_DATA array, aProductDatas, which starts
 * empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetShopProduct : ProtocolBase
    {
        public M2C_GetShopProduct() { ID = ProtocolID.M2C_GetShopProduct; }

        public byte ProductType;
        public DB_SHOP_ITEM_DATA[] aProductDatas = new DB_SHOP_ITEM_DATA[0];
    }
}
