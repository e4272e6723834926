/*
 * Request tagged ProtocolID.C2M_SetReserveLeader naming one account by its lAid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SetReserveLeader : ProtocolBase
    {
        public C2M_SetReserveLeader() { ID = ProtocolID.C2M_SetReserveLeader; }
        public long lAid;
    }
}
