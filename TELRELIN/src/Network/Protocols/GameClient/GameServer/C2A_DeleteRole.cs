/*
 * Request under net_prt_delete_role carrying only the long login ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_DeleteRole : ProtocolBase
    {
        public C2A_DeleteRole() { ID = ProtocolID.net_prt_delete_role; }
        public long lLoginID;
    }
}
