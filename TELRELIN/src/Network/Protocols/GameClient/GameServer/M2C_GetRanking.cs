/*
 * Message with a byte eType, a List of RANKING_DATA, a champion talk string that starts as
 * string.Empty, and an int iMyRank.
 */
using System.Collections.Generic;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetRanking : ProtocolBase
    {
        public M2C_GetRanking() { ID = ProtocolID.M2C_GetRanking; }

        public byte eType;
        public List<RANKING_DATA> lRankingDatas = new List<RANKING_DATA>();
        public string sChampionTalk = string.Empty;
        public int iMyRank;
    }
}
