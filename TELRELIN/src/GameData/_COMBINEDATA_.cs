namespace TELRELIN.GameData
{
    /// <summary>A recipe: materials uItemID x nNums make uCombineItemID with fOdds percent.</summary>
    public class _COMBINEDATA_ : _GAMEDATA_<uint, _COMBINEDATA_>
    {
        public uint id;
        public byte cType;
        public uint uCombineItemID;
        public uint[] uItemID = new uint[0];
        public int[] nNums = new int[0];
        public float fOdds;
        /// <summary>Hero picture that alone may combine it, or 0.</summary>
        public uint uLimitCharID;
        /// <summary>Hero pictures that add to the odds.</summary>
        public uint[] uAppointCharID = new uint[0];
        public uint uAppointNumerical;
        /// <summary>0 money, 1 link points.</summary>
        public uint uConsumeType;
        public int nConsumeTatal;
    }
}
