namespace TELRELIN.GameData
{
    /// <summary>Item ids the client asks for by name.</summary>
    public enum SSKP_ITEMID
    {
        SSKT_Raids = 90001,
    }
}
