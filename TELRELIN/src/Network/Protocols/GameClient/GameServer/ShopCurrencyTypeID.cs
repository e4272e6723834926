/*
 * Byte-backed shop currency kinds. SHOP_TYPE.SHOP_PVP takes its value from SHOP_CURRENCY_PVP, so
 * changing that member changes both.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public enum ShopCurrencyTypeID : byte
    {
        SHOP_CURRENCY_POINT = 1,
        SHOP_CURRENCY_CHARM = 2,
        SHOP_DRAW_POINT = 4,
        SHOP_CURRENCY_PVP = 5,
        SHOP_CURRENCY_PVE = 6,
    }
}
