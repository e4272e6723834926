namespace TELRELIN.GameData
{
    /// <summary>The data version the client was shipped with; one row.</summary>
    public class _VERSION_ : _GAMEDATA_<uint, _VERSION_>
    {
        public uint id;
        public string pVersion = string.Empty;

        /// <summary>The version of the first row, or string.Empty when none is loaded.</summary>
        public static string g_Version
        {
            get
            {
                _VERSION_ pData = GetMaxCount() > 0 ? GetDataList()[0] : null;
                return pData != null ? pData.pVersion : string.Empty;
            }
        }
    }
}
