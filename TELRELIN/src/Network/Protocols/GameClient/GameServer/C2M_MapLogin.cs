namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Logs in to the map server; the reply is M2C_MapLogin.</summary>
    public class C2M_MapLogin : ProtocolBase
    {
        public C2M_MapLogin() { ID = ProtocolID.net_prt_map_login; }
        public long lLoginID;
        public uint uSid;
        public byte cSubSet;
        public string pTicket = string.Empty;
        public string version = string.Empty;
    }
}
