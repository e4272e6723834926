/*
 * Carries only the pMessage string, so its packed form is the ID and that string.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_MARQUEE_DATA : ProtocolBase
    {
        public M2C_MARQUEE_DATA() { ID = ProtocolID.M2C_MARQUEE_DATA; }

        public string pMessage = string.Empty;
    }
}
