namespace TELRELIN.GameData
{
    /// <summary>
    /// Level tables, one row per (table, level): the total experience a hero or player needs for a
    /// level, the points a VIP level needs, and what each VIP level adds.
    /// </summary>
    public class _EXPDATA_ : _GAMEDATA_<uint, _EXPDATA_>
    {
        public enum EXP_TYPE : byte
        {
            HERO_EXP = 1,
            PLAYER_EXP = 2,
            VIP_NEED_POINT = 3,
            VIP_PVP_PLUS = 4,
            VIP_PVP_BATTLE_CAN_BUY_PLUS = 5,
            VIP_PVE_RESET_COUNT_PLUS = 6,
            VIP_INTERACTIVE_PLUS = 7,
            VIP_GUILD_BATTLE_PLUS = 8,
        }

        /// <summary>The rows of one EXP_TYPE as a level table.</summary>
        public class ExpTable
        {
            private readonly EXP_TYPE m_eType;

            public ExpTable(EXP_TYPE eType)
            {
                m_eType = eType;
            }

            /// <summary>The value of the highest level of the table not above nLevel; 0 below the first.</summary>
            public long GetExp(int nLevel)
            {
                _EXPDATA_ pBest = null;
                foreach (_EXPDATA_ pData in GetDataList())
                {
                    if (pData.eType == m_eType && pData.nLevel <= nLevel && (pBest == null || pData.nLevel > pBest.nLevel))
                        pBest = pData;
                }
                return pBest != null ? pBest.lExp : 0;
            }

            /// <summary>The highest level whose value lValue reaches; 0 when it reaches none.</summary>
            public int FindLevel(long lValue)
            {
                int nLevel = 0;
                foreach (_EXPDATA_ pData in GetDataList())
                {
                    if (pData.eType == m_eType && pData.lExp <= lValue && pData.nLevel > nLevel)
                        nLevel = pData.nLevel;
                }
                return nLevel;
            }
        }

        public static readonly ExpTable g_HeroExp = new ExpTable(EXP_TYPE.HERO_EXP);
        public static readonly ExpTable g_PlayerExp = new ExpTable(EXP_TYPE.PLAYER_EXP);
        public static readonly ExpTable g_VIPNeedPoint = new ExpTable(EXP_TYPE.VIP_NEED_POINT);
        public static readonly ExpTable g_VIPPVPPlus = new ExpTable(EXP_TYPE.VIP_PVP_PLUS);
        public static readonly ExpTable g_VIPPvPBattleCanBuyPlus = new ExpTable(EXP_TYPE.VIP_PVP_BATTLE_CAN_BUY_PLUS);
        public static readonly ExpTable g_VIPPvEResetCountPlus = new ExpTable(EXP_TYPE.VIP_PVE_RESET_COUNT_PLUS);
        public static readonly ExpTable g_VIPInteractivePlus = new ExpTable(EXP_TYPE.VIP_INTERACTIVE_PLUS);
        public static readonly ExpTable g_VIPGuildBattlePlus = new ExpTable(EXP_TYPE.VIP_GUILD_BATTLE_PLUS);

        public uint id;
        public EXP_TYPE eType;
        public int nLevel;
        public long lExp;
    }
}
