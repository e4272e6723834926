/*
 * A plain record, not a message. It is packed as its six fields in order, with no ID or prefix.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVP_REVIEW_DATA
    {
        public string sNameString = string.Empty;
        public uint uMainHeroID;
        public int iRankingInt;
        public long lTime;
        public bool bResult;
        /// <summary>Replay key, "index,kind".</summary>
        public string pBattle = string.Empty;
    }
}
