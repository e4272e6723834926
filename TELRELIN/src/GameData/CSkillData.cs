namespace TELRELIN.GameData
{
    /// <summary>One skill row (table CSkillData).</summary>
    public class CSkillData : _GAMEDATA_<uint, CSkillData>
    {
        /// <summary>Who a skill reaches (cTarget); its name is string 4411 + cTarget.</summary>
        public enum TargetType
        {
            SELF = 0,
            FRONT_LINE = 3,
            WITH_BACK = 5,
            WITH_UP_DOWN = 7,
        }

        public uint id;
        public string pName = string.Empty;
        /// <summary>0 buff only, 1 damage by scale, 2 fixed damage from attack.</summary>
        public byte cActType;
        public byte cTarget;
        public float fAtkScale;
        public float fAtkAdd;
        public uint uBuff1;
        public float fBProb1;
        public uint uBuff2;
        public float fBProb2;
    }
}
