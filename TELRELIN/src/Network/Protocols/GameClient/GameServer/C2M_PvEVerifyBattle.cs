/*
 * Request tagged ProtocolID.C2M_PvEVerifyBattle carrying only an int seed, nSeed.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvEVerifyBattle : ProtocolBase
    {
        public C2M_PvEVerifyBattle() { ID = ProtocolID.C2M_PvEVerifyBattle; }
        public int nSeed;
    }
}
