/*
 * Byte-backed product kinds; packed as one byte, and written as the number in the text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public enum ShopProductTypeID : byte
    {
        SHOP_PRODUCT_ITEM = 1,
        SHOP_PRODUCT_HERO = 2,
        SHOP_PRODUCT_ENERGY = 3,
        SHOP_PRODUCT_ITEM_1 = 4,
    }
}
