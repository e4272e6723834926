/*
 * Request carrying one text field, pMessage, which starts as string.Empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ChangeMessage : ProtocolBase
    {
        public C2M_ChangeMessage() { ID = ProtocolID.C2M_ChangeMessage; }
        public string pMessage = string.Empty;
    }
}
