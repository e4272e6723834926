/*
 * Message with a long stamp and a CLIENT_FRIEND_DATA array that starts empty; it has no result
 * field.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetInviteBattleFriend : ProtocolBase
    {
        public M2C_GetInviteBattleFriend() { ID = ProtocolID.M2C_GetInviteBattleFriend; }

        public long stamp;
        public CLIENT_FRIEND_DATA[] FriendDatas = new CLIENT_FRIEND_DATA[0];
    }
}
