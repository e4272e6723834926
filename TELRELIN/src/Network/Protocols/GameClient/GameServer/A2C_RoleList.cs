/*
 * Reply under net_prt_role_list; Roles starts as an empty array, not null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_RoleList : ProtocolBase
    {
        public A2C_RoleList() { ID = ProtocolID.net_prt_role_list; }
        public PlayerDBData[] Roles = new PlayerDBData[0];
    }
}
