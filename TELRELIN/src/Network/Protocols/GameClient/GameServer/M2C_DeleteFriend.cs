namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DeleteFriend : ProtocolBase
    {
        public M2C_DeleteFriend() { ID = ProtocolID.M2C_DeleteFriend; }

        public byte result;
        /// <summary>Account id of the player the reply is about (friendDbHeroData.lAccID).</summary>
        public long lAccID;
    }
}
