/*
 * Holds an int iResult, a uint map ID, a float drop-rate bonus, an int seed, a long start time and
 * several arrays.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateBattle : ProtocolBase
    {
        public M2C_CreateBattle() { ID = ProtocolID.M2C_CreateBattle; }

        public int iResult;
        public uint uMapID;
        /// <summary>
        /// Defaults to four fresh DB_HERO_DATA entries, unlike the other arrays here, which start
        /// empty.
        /// </summary>
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[] { new DB_HERO_DATA(), new DB_HERO_DATA(), new DB_HERO_DATA(), new DB_HERO_DATA() };
        public float fDropRateBonus;
        public int nSeed;
        public uint[] uPlayerTechDataIDs = new uint[0];
        public byte[] cGetWaveDataItems = new byte[0];
        public long lBattleStartTime;
    }
}
