/*
 * Names the _STRINGDATA_ ids 9201 to 9223, one member per id with no gaps, for the point
 * collection window's texts.
 */
namespace TELRELIN.GameData
{
    /// <summary>String ids (_STRINGDATA_) the point collection window shows.</summary>
    public enum STRING_INDEX
    {
        /// <summary>
        /// Each member's value is the string id itself, so changing a number changes which text
        /// gets looked up.
        /// </summary>
        ACCUMULATE_POINT = 9201,
        /// <summary>Holds the hero id of the champion shown when nobody ranks.</summary>
        CHAMPION_LIUBEI = 9202,
        CHAMPION_WORD = 9203,
        CHAMPION_WORD2 = 9204,
        HERO_NAME_XUSHAO = 9205,
        LEVEL = 9206,
        MONEY_ISNOTENOUGH = 9207,
        POINT = 9208,
        POINTCOLLECTION_BUYAP = 9209,
        POINTCOLLECTION_BUYAP2 = 9210,
        POINTCOLLECTION_EDIT_HERONOTENOUGH = 9211,
        POINTCOLLECTION_GETITEM = 9212,
        POINTCOLLECTION_LEVEL = 9213,
        POINTCOLLECTION_NORANK = 9214,
        POINTCOLLECTION_NOSELECTTEAM = 9215,
        /// <summary>
        /// Only the value reaches the string table; the member name's spelling does not matter to
        /// the lookup.
        /// </summary>
        POINTCOLLECTION_NOWPINT_NOTENOUGH = 9216,
        POINTCOLLECTION_WINCOUNT = 9217,
        POINT_COLLECTION_MYRANKING = 9218,
        POINT_COLLECTION_RULE = 9219,
        POINT_COLLECTION_TEAM_STRENGTH = 9220,
        RANKING_BONUS = 9221,
        RANKING_BONUS2 = 9222,
        RANKING_POINT = 9223,
    }
}
