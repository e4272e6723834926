namespace TELRELIN.GameData
{
    /// <summary>One game server the client can log in to, keyed by server id.</summary>
    public class _CONNECTION_ : _GAMEDATA_<uint, _CONNECTION_>
    {
        public uint id;
        public string pName = string.Empty;
        public string pIP = string.Empty;
        public ushort wPort;
        public string pChannelID = string.Empty;
    }
}
