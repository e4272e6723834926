/*
 * A plain record for one ranking row: a long, an int, a uint and four strings, packed in
 * declaration order with no ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class RANKING_DATA
    {
        public long lPlayerID;
        public int iRankingInt;
        public uint uMainHeroID;
        public string sNameString = string.Empty;
        public string sLevelString = string.Empty;
        public string sConditionString = string.Empty;
        public string sConditionValueString = string.Empty;
    }
}
