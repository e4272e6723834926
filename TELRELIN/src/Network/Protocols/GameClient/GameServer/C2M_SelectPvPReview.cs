/*
 * Request tagged ProtocolID.C2M_SelectPvPReview carrying one int index.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SelectPvPReview : ProtocolBase
    {
        public C2M_SelectPvPReview() { ID = ProtocolID.C2M_SelectPvPReview; }
        public int index;
    }
}
