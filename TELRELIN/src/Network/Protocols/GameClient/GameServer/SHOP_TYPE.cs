namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Shop kinds, given as the currency type of the shop's tiles.</summary>
    public static class SHOP_TYPE
    {
        public const byte SHOP_PVP = (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVP;
    }
}
