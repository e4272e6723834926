/*
 * Billing-server reply holding a result byte and an M2C_PointsData that is created with the
 * message.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.BillingServer
{
    public class M2C_BSGameBilling : ProtocolBase
    {
        public M2C_BSGameBilling() { ID = ProtocolID.M2C_BSGameBilling; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}
