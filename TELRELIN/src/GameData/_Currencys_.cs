namespace TELRELIN.GameData
{
    /// <summary>What a shop purchase (C2M_BuyShopItem.cCurrency) is paid with.</summary>
    public enum _Currencys_
    {
        POINT = 0,
        OTHER = 1,
    }
}
