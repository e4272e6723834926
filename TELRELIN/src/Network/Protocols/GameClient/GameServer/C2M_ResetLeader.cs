/*
 * Request tagged ProtocolID.C2M_ResetLeader naming one account by its lAid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ResetLeader : ProtocolBase
    {
        public C2M_ResetLeader() { ID = ProtocolID.C2M_ResetLeader; }
        public long lAid;
    }
}
