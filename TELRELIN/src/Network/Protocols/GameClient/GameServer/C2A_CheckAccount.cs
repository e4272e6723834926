namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Logs an account in with the web or SDK sign-in data.</summary>
    public class C2A_CheckAccount : ProtocolBase
    {
        public C2A_CheckAccount() { ID = ProtocolID.net_prt_check_account; }
        public string pAccount = string.Empty;
        public string pTime = string.Empty;
        public string pTicket = string.Empty;
        public uint uSid;
        public byte cSubSet;
        public string pAccessToken = string.Empty;
    }
}
