/*
 * Reply under net_prt_create_role, the ID C2A_CreateRole also uses; holds one result byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2C_CreateRole : ProtocolBase
    {
        public A2C_CreateRole() { ID = ProtocolID.net_prt_create_role; }
        public byte cResult;
    }
}
