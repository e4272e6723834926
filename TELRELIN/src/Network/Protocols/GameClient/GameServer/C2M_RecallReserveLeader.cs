/*
 * Request tagged ProtocolID.C2M_RecallReserveLeader with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RecallReserveLeader : ProtocolBase
    {
        public C2M_RecallReserveLeader() { ID = ProtocolID.C2M_RecallReserveLeader; }
    }
}
