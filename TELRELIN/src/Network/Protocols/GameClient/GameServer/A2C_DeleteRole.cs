/*
 * Reply under net_prt_delete_role, shared with C2A_DeleteRole; holds one result byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_DeleteRole : ProtocolBase
    {
        public A2C_DeleteRole() { ID = ProtocolID.net_prt_delete_role; }
        public byte cResult;
    }
}
