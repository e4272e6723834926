/*
 * Carries a result byte, then one CLIENT_FRIEND_DATA record packed inline as its fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEEmploymentFriend : ProtocolBase
    {
        public M2C_PvEEmploymentFriend() { ID = ProtocolID.M2C_PvEEmploymentFriend; }

        public byte result;
        public CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();
    }
}
