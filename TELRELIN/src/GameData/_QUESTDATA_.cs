namespace TELRELIN.GameData
{
    /// <summary>A quest; favourability quests finish by cFinType1 (ConditionType) on uFinTar1 x uFinCnt1.</summary>
    public class _QUESTDATA_ : _GAMEDATA_<uint, _QUESTDATA_>
    {
        public uint id;
        public string pName = string.Empty;
        public string pComment = string.Empty;
        public byte cFinType1;
        public uint uFinTar1;
        public uint uFinCnt1;
        public uint[] uItems = new uint[0];
        public int iFavorability;
        public uint uEDTalk;
    }
}
