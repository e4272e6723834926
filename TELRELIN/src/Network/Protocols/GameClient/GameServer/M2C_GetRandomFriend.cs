/*
 * Message whose only payload is a CLIENT_FRIEND_DATA array, empty by default, like
 * M2C_GetFriendDatas.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetRandomFriend : ProtocolBase
    {
        public M2C_GetRandomFriend() { ID = ProtocolID.M2C_GetRandomFriend; }

        public CLIENT_FRIEND_DATA[] FriendDatas = new CLIENT_FRIEND_DATA[0];
    }
}
