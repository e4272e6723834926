/*
 * Request with a role name and a sex byte; unlike C2A_CreateRole it has no login ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CreateRole : ProtocolBase
    {
        public C2M_CreateRole() { ID = ProtocolID.C2M_CreateRole; }
        public string pName = string.Empty;
        public byte cSex;
    }
}
