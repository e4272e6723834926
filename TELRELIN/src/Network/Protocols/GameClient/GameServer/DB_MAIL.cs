/*
 * One full mail: ID, type byte, sender's login ID and name, title, content and creation time, plus
 * the bIsGet flag and the values it carries.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_MAIL
    {
        public long lID;
        public byte cType;
        /// <summary>Login ID of the sender.</summary>
        public long lSAid;
        public string pSName = string.Empty;
        public string pTitle = string.Empty;
        public string pContent = string.Empty;
        public long lCTime;
        public bool bIsGet;
        /// <summary>
        /// Money, free points and PvP and PvE points are signed counts, while iItemID and iHeroID
        /// are IDs, not amounts.
        /// </summary>
        public int iMoney;
        public int iFreepoints;
        public int iItemID;
        public int iHeroID;
        public int iPvPPoint;
        public int iPvEPoint;
    }
}
