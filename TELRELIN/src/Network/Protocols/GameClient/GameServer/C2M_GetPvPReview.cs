/*
 * Request tagged ProtocolID.C2M_GetPvPReview with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPvPReview : ProtocolBase
    {
        public C2M_GetPvPReview() { ID = ProtocolID.C2M_GetPvPReview; }
    }
}
