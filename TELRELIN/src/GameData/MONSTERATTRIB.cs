namespace TELRELIN.GameData
{
    /// <summary>Hero attribute colours (cAttrib), as TransData.AttribBallName.</summary>
    public enum MONSTERATTRIB
    {
        MA_RED = 1,
        MA_GREEN = 2,
        MA_BLUE = 3,
    }
}
