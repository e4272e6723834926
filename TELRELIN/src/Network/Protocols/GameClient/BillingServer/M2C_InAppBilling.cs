/*
 * Same shape as M2C_BSGameBilling under its own ProtocolID: a result byte and a new
 * M2C_PointsData.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.BillingServer
{
    public class M2C_InAppBilling : ProtocolBase
    {
        public M2C_InAppBilling() { ID = ProtocolID.M2C_InAppBilling; }

        public byte result;
        public M2C_PointsData PointsData = new M2C_PointsData();
    }
}
