/*
 * Message with a byte result and one CLIENT_FRIEND_DATA, which starts as a fresh instance rather
 * than null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AgreeFriend : ProtocolBase
    {
        public M2C_AgreeFriend() { ID = ProtocolID.M2C_AgreeFriend; }

        public byte result;
        public CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();
    }
}
