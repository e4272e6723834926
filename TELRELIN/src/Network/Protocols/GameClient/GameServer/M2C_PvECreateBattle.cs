/*
 * Has the same field layout as M2C_PointCollectionCreateBattle: an int result, two hero arrays,
 * tech IDs and an int seed, under its own ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvECreateBattle : ProtocolBase
    {
        public M2C_PvECreateBattle() { ID = ProtocolID.M2C_PvECreateBattle; }

        public int iResult;
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
        public uint[] uPlayerTechDataIDs = new uint[0];
        public int nSeed;
    }
}
