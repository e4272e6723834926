/*
 * Billing-server reply holding only a result byte, under ProtocolID.M2C_BSGameCheckConnect.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.BillingServer
{
    public class M2C_BSGameCheckConnect : ProtocolBase
    {
        public M2C_BSGameCheckConnect() { ID = ProtocolID.M2C_BSGameCheckConnect; }

        public byte result;
    }
}
