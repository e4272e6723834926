/*
 * Request under net_prt_server_list holding no fields beyond its protocol ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_ServerList : ProtocolBase
    {
        public C2A_ServerList() { ID = ProtocolID.net_prt_server_list; }
    }
}
