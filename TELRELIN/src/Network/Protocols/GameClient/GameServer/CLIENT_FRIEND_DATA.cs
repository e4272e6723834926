/*
 * Friend entry with no protocol ID: a name string plus the friend's DB_FRIEND_DATA and a
 * DB_HERO_DATA, none null by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class CLIENT_FRIEND_DATA
    {
        public string pFriendName = string.Empty;
        public DB_FRIEND_DATA dbFriendData = new DB_FRIEND_DATA();
        public DB_HERO_DATA friendDbHeroData = new DB_HERO_DATA();
    }
}
