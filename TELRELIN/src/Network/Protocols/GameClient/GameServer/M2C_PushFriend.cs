/*
 * Carries a single CLIENT_FRIEND_DATA record, packed inline as its own public fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PushFriend : ProtocolBase
    {
        public M2C_PushFriend() { ID = ProtocolID.M2C_PushFriend; }

        public CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();
    }
}
