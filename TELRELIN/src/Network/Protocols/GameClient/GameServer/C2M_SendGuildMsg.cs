/*
 * Request tagged ProtocolID.C2M_SendGuildMsg carrying message text, an empty string by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SendGuildMsg : ProtocolBase
    {
        public C2M_SendGuildMsg() { ID = ProtocolID.C2M_SendGuildMsg; }
        public string pMessage = string.Empty;
    }
}
