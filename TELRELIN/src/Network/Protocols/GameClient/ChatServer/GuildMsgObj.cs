namespace TELRELIN.Network.Protocols.GameClient.ChatServer
{
    /// <summary>One message on the guild message board.</summary>
    public class GuildMsgObj
    {
        public long lAid;
        public string pName = string.Empty;
        public string pMessage = string.Empty;
        public long lTime;
    }
}
