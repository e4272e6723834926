/*
 * Request tagged ProtocolID.C2M_PvECreateBattle carrying an array of hero IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvECreateBattle : ProtocolBase
    {
        public C2M_PvECreateBattle() { ID = ProtocolID.C2M_PvECreateBattle; }
        public long[] lHeroIDs = new long[0];
    }
}
