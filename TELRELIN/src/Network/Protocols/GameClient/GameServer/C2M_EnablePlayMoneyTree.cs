/*
 * Request tagged ProtocolID.C2M_EnablePlayMoneyTree with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_EnablePlayMoneyTree : ProtocolBase
    {
        public C2M_EnablePlayMoneyTree() { ID = ProtocolID.C2M_EnablePlayMoneyTree; }
    }
}
