namespace TELRELIN.GameData
{
    /// <summary>String ids (_STRINGDATA_) the hero detail window shows.</summary>
    public enum eSTRING_XID
    {
        HERO_COST_TEXT = 178,
        HERO__DATA_UI_1120 = 1120,
        HERO_CV_TEXT = 9101,
        HERO_GROUPNAME_1 = 9102,
        HERO_GROUPNAME_2 = 9103,
        HERO_GROUPNAME_3 = 9104,
        HERO_GROUPNAME_4 = 9105,
        HERO_GROUPNAME_5 = 9106,
        /// <summary>Followed by the names of skill slots 1 to 3.</summary>
        HERO_SKILL_NAME_ORIGIN_0 = 9107,
        SKILL_SP = 9111,
    }
}
