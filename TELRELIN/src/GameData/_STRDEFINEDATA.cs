namespace TELRELIN.GameData
{
    public class _STRDEFINEDATA
    {
        /// <summary>String ids (_STRINGDATA_) named in code.</summary>
        public enum ID : uint
        {
            SHOP_NOT_ENOUGH_CHARM = 9301,
            SHOP_NOT_ENOUGH_PVP = 9302,
            SHOP_NOT_ENOUGH_PVE = 9303,
        }
    }
}
