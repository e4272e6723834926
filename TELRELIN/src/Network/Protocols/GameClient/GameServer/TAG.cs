namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Hero tags kept in DB_HERO_DATA.uFlag.</summary>
    public enum TAG : uint
    {
        ADVANTURE = (uint)DB_HERO_DATA.FLAG.ADVANTURE,
    }
}
