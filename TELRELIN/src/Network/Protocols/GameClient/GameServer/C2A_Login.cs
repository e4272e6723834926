/*
 * Request under net_prt_login pairing the login ID with a ticket string, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_Login : ProtocolBase
    {
        public C2A_Login() { ID = ProtocolID.net_prt_login; }
        public long lLoginID;
        public string pTicket = string.Empty;
    }
}
