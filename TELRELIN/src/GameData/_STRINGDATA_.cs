namespace TELRELIN.GameData
{
    public class _STRINGDATA_ : _GAMEDATA_<uint, _STRINGDATA_>
    {
        public uint id;
        public string pString = string.Empty;

        /// <summary>The text of the string id, or string.Empty when the table lacks it.</summary>
        public static string GetString(uint uID)
        {
            _STRINGDATA_ pData = GetData(uID);
            return pData != null ? pData.pString : string.Empty;
        }

        public static string GetString(int nID)
        {
            return nID < 0 ? string.Empty : GetString((uint)nID);
        }
    }
}
