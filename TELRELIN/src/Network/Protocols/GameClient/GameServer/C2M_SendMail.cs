/*
 * Request tagged ProtocolID.C2M_SendMail carrying a target login ID plus a title and content, both
 * empty strings by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SendMail : ProtocolBase
    {
        public C2M_SendMail() { ID = ProtocolID.C2M_SendMail; }
        public long lTarLoginID;
        public string pTitle = string.Empty;
        public string pContent = string.Empty;
    }
}
