/*
 * A plain record packed field by field with no ID. Its trailing DB_HERO_DATA array gets a u32
 * count, and bPvPCount packs as a single byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVP_BATTLE_DATA
    {
        public string sNameString = string.Empty;
        public uint uMainHeroID;
        public int iRank;
        public int iHistoryRank;
        public int iPvPPoint;
        public int iPvPReward;
        public byte bPvPCount;
        public int iCanBuy;
        public DB_HERO_DATA[] cHeroDatas = new DB_HERO_DATA[0];
    }
}
