namespace TELRELIN.GameData
{
    /// <summary>
    /// A slot of a team: four main slots in two rows (up, down) of front and back, and two assist
    /// slots. Main 1 and 3 stand in front (they use the front skill), 2 and 4 behind them (the rear
    /// skill); party records keep lMain1..4 and lSub1..2 in this order. The aliases name the same
    /// slots as the party screens (CP_*, TEAM_*) and the battle field (TP_*) call them.
    /// </summary>
    public enum CTeamPos
    {
        TEAM_POS_NONE = -1,
        TEAM_EMPTY = TEAM_POS_NONE,
        CP_NONE = TEAM_POS_NONE,
        eTP_SELECTION = TEAM_POS_NONE,

        TP_FRONT_UP = 0,
        Main_1 = TP_FRONT_UP,
        TEAM_MAIN1 = TP_FRONT_UP,
        CP_1P = TP_FRONT_UP,
        POS_0 = TP_FRONT_UP,

        TP_BACK_UP = 1,
        Main_2 = TP_BACK_UP,
        TEAM_MAIN2 = TP_BACK_UP,
        CP_1PR = TP_BACK_UP,

        TP_FRONT_DOWN = 2,
        Main_3 = TP_FRONT_DOWN,
        TEAM_MAIN3 = TP_FRONT_DOWN,
        CP_2P = TP_FRONT_DOWN,

        TP_BACK_DOWN = 3,
        Main_4 = TP_BACK_DOWN,
        TEAM_MAIN4 = TP_BACK_DOWN,
        CP_2PR = TP_BACK_DOWN,

        TP_ASSIST_UP = 4,
        TEAM_ASS1 = TP_ASSIST_UP,
        CP_3P = TP_ASSIST_UP,

        TP_ASSIST_DOWN = 5,
        TEAM_ASS2 = TP_ASSIST_DOWN,
        CP_3PR = TP_ASSIST_DOWN,
    }
}
