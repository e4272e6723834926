/*
 * Request under net_prt_create_role: login ID, role name and sex byte, unlike C2M_CreateRole.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2A_CreateRole : ProtocolBase
    {
        public C2A_CreateRole() { ID = ProtocolID.net_prt_create_role; }
        public long lLoginID;
        public string pName = string.Empty;
        public byte cSex;
    }
}
