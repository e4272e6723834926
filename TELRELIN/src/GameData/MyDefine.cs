namespace TELRELIN.GameData
{
    /// <summary>
    /// Bits of DB_HERO_DATA.uFlag that place a hero in one of the four PvP team slots; together
    /// they make the mask 1920 (0x780) that PvPWnd clears before setting a new slot.
    /// </summary>
    public static class MyDefine
    {
        public const uint _BATTLE_POS1_ = 128;
        public const uint _BATTLE_POS1_1_ = 256;
        public const uint _BATTLE_POS1_2_ = 512;
        public const uint _BATTLE_POS1_3_ = 1024;
    }
}
