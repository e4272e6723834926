namespace TELRELIN.GameData
{
    /// <summary>Item ids the point collection uses.</summary>
    public enum SpecialItem
    {
        POINTCOLLECTION_AP = 90002,
    }
}
