namespace TELRELIN.GameData
{
    /// <summary>An in-app billing product, keyed by its store sku.</summary>
    public class _IAB_ : _GAMEDATA_<string, _IAB_>
    {
        public string pSku = string.Empty;
        public int nPrice;
        public int nPoint;
        public string pName = string.Empty;
    }
}
