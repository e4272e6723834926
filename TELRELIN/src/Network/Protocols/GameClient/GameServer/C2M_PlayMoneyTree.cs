/*
 * Request tagged ProtocolID.C2M_PlayMoneyTree with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PlayMoneyTree : ProtocolBase
    {
        public C2M_PlayMoneyTree() { ID = ProtocolID.C2M_PlayMoneyTree; }
    }
}
