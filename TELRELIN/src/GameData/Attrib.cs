namespace TELRELIN.GameData
{
    /// <summary>Hero attribute (cAttrib): 1 red, 2 green, 3 blue, as TransData.AttribBallName.</summary>
    public enum Attrib
    {
        HP = 1,
        DEF = 2,
        ATK = 3,
    }
}
