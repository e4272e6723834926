/*
 * Request under net_prt_role_list with the login ID and server ID uSid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_RoleList : ProtocolBase
    {
        public C2A_RoleList() { ID = ProtocolID.net_prt_role_list; }
        public long lLoginID;
        public uint uSid;
    }
}
