namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>DB_FRIEND_DATA.uStatus; FS_IN_HEI is a blacklisted player.</summary>
    public enum _FRIEND_STATE : uint
    {
        FS_FRIEND = 1,
        FS_IN_HEI = 2,
    }
}
