/*
 * Announcement record holding a single string, pUrl, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_Announces_DATA
    {
        public string pUrl = string.Empty;
    }
}
