/*
 * Shares net_prt_select_server with C2A_SelectServer; a result byte comes with a text IP and a
 * 16-bit port, 0 to 65535.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Where the chosen server's map server listens.</summary>
    public class A2C_SelectServer : ProtocolBase
    {
        public A2C_SelectServer() { ID = ProtocolID.net_prt_select_server; }
        public byte cResult;
        public string pIP = string.Empty;
        public ushort wPort;
        public byte cSubSet;
    }
}
