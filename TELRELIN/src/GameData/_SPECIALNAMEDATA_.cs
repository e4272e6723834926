namespace TELRELIN.GameData
{
    /// <summary>A special name (title) a hero can wear, with the figures it adds.</summary>
    public class _SPECIALNAMEDATA_ : _GAMEDATA_<uint, _SPECIALNAMEDATA_>
    {
        public uint id;
        public string sName = string.Empty;
        public string pPic = string.Empty;
        public int iEffectHP;
        public int iEffectATK;
        public int iEffectDEF;

        /// <summary>The sprite of the title, or empty for an unknown one.</summary>
        public static string getPicName(uint uID)
        {
            _SPECIALNAMEDATA_ pData = GetData(uID);
            return pData != null ? pData.pPic : string.Empty;
        }
    }
}
