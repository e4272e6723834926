/*
 * Reply under net_prt_login, shared with C2A_Login; holds one result byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_Login : ProtocolBase
    {
        public A2C_Login() { ID = ProtocolID.net_prt_login; }
        public byte cResult;
    }
}
