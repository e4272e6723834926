/*
 * Holds one reason byte and sets the disconnect protocol ID in its constructor.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>The server closes the session.</summary>
    public class A2C_Disconnect : ProtocolBase
    {
        public A2C_Disconnect() { ID = ProtocolID.net_prt_disconnect; }
        public byte cReason;
    }
}
