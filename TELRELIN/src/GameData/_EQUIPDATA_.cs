namespace TELRELIN.GameData
{
    /// <summary>A weapon or armour: flat and rate bonuses, and the reinforcement cap of each figure.</summary>
    public class _EQUIPDATA_ : _GAMEDATA_<uint, _EQUIPDATA_>
    {
        public enum EffectType
        {
            HP,
            ATK,
            DEF,
            CRIT,
        }

        public uint id;
        public string pName = string.Empty;
        /// <summary>1 weapon, 2 armour.</summary>
        public byte cType;
        public byte cRank;
        public byte cAttrib;
        public string pIcon = string.Empty;
        public string pPath = string.Empty;
        public int nHP;
        public int nATK;
        public int nDEF;
        public float fCRIT;
        public float fHPRate;
        public float fATKRate;
        public float fDEFRate;
        public uint uHPCap;
        public uint uATKCap;
        public uint uDEFCap;
        public uint uCRITCap;
    }
}
