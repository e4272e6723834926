/*
 * Short form of a mail for lists, with the same lID, type, creation time, title and sender name as
 * DB_MAIL and a read flag.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_MAIL_TITLE
    {
        public long lID;
        public byte cType;
        public bool bIsRead;
        public long lCTime;
        public string pTitle = string.Empty;
        public string pSName = string.Empty;
    }
}
