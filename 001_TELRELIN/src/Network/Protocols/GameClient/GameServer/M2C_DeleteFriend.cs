namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DeleteFriend : ProtocolBase
    {
        public M2C_DeleteFriend() { ID = ProtocolID.M2C_DeleteFriend; }

        public byte result;
    }
}
