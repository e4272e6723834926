/*
 * Request tagged ProtocolID.C2M_GetPvPReward with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPvPReward : ProtocolBase
    {
        public C2M_GetPvPReward() { ID = ProtocolID.C2M_GetPvPReward; }
    }
}
