/*
 * Message whose only payload is a CLIENT_FRIEND_DATA array, empty until filled.
 * M2C_GetRandomFriend has the same shape.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetFriendDatas : ProtocolBase
    {
        public M2C_GetFriendDatas() { ID = ProtocolID.M2C_GetFriendDatas; }

        public CLIENT_FRIEND_DATA[] FriendDatas = new CLIENT_FRIEND_DATA[0];
    }
}
