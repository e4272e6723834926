/*
 * Has the same fields as M2C_StartPvPBattle: a result byte, two hero arrays, two tech ID arrays, a
 * seed, a bool and a rank. The two messages therefore differ on the wire only in their ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SelectPvPReview : ProtocolBase
    {
        public M2C_SelectPvPReview() { ID = ProtocolID.M2C_SelectPvPReview; }

        public byte result;
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
        public uint[] uPlayerTechDataIDs = new uint[0];
        public uint[] uDefenderTechDataIDs = new uint[0];
        public int nSeed;
        public bool bWinOrLose;
        public int iRank;
    }
}
