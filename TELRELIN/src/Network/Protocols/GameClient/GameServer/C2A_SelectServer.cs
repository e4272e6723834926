/*
 * Same two fields as C2A_RoleList; its ID net_prt_select_server is shared with A2C_SelectServer.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_SelectServer : ProtocolBase
    {
        public C2A_SelectServer() { ID = ProtocolID.net_prt_select_server; }
        public long lLoginID;
        public uint uSid;
    }
}
