/*
 * Holds the same single result byte as M2C_BSGameCheckConnect, under
 * ProtocolID.M2C_JPBillingCheckConnect.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.BillingServer
{
    public class M2C_JPBillingCheckConnect : ProtocolBase
    {
        public M2C_JPBillingCheckConnect() { ID = ProtocolID.M2C_JPBillingCheckConnect; }

        public byte result;
    }
}
