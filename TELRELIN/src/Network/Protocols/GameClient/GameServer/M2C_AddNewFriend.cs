/*
 * Reply tagged ProtocolID.M2C_AddNewFriend carrying only a result byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_AddNewFriend : ProtocolBase
    {
        public M2C_AddNewFriend() { ID = ProtocolID.M2C_AddNewFriend; }

        public byte result;
    }
}
