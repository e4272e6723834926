/*
 * One shop product: ID, type and currency bytes, the item ID it refers to, its price and original
 * price, a limit, added and removed times, and display name and content strings.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_SHOP_ITEM_DATA
    {
        public uint uShopProductID;
        public byte cShopProductType;
        public byte cShopProductCurrency;
        public uint uShopItemID;
        public uint uShopProductPrice;
        public uint uShopProductOriginalPrice;
        public uint uShopProductLimit;
        public long lShopProductAddedTime;
        public long lShopProductRemovedTime;
        public string pShopProductName = string.Empty;
        public string pShopProductContent = string.Empty;
    }
}
