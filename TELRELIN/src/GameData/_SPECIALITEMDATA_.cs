namespace TELRELIN.GameData
{
    /// <summary>What a special item (_ITEMDATA_.nSPVal) gives or needs: an item or hero list.</summary>
    public class _SPECIALITEMDATA_ : _GAMEDATA_<uint, _SPECIALITEMDATA_>
    {
        public uint id;
        public int nSPVal;
        public uint[] nItem = new uint[0];
        public string pIcon = string.Empty;
        public string pPath = string.Empty;
    }
}
