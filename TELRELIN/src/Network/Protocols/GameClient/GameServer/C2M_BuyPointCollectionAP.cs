/*
 * Field-less request; ProtocolID.C2M_BuyPointCollectionAP is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyPointCollectionAP : ProtocolBase
    {
        public C2M_BuyPointCollectionAP() { ID = ProtocolID.C2M_BuyPointCollectionAP; }
    }
}
