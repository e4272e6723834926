namespace TELRELIN.GameData
{
    /// <summary>Activity kinds the ranking request names (C2M_GetRanking.eType).</summary>
    public enum ActivityType
    {
        POINTCOLLECTION = 1,
    }
}
