/*
 * Request tagged ProtocolID.C2M_PointCollectionVerifyBattle carrying only an int seed, nSeed,
 * which is 0 unless set.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PointCollectionVerifyBattle : ProtocolBase
    {
        public C2M_PointCollectionVerifyBattle() { ID = ProtocolID.C2M_PointCollectionVerifyBattle; }
        public int nSeed;
    }
}
