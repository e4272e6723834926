namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CancelInviteFriend : ProtocolBase
    {
        public M2C_CancelInviteFriend() { ID = ProtocolID.M2C_CancelInviteFriend; }

        public byte result;
        /// <summary>Account id of the player the reply is about (friendDbHeroData.lAccID).</summary>
        public long lAccID;
    }
}
