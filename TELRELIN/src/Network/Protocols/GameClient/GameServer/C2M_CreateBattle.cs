namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CreateBattle : ProtocolBase
    {
        public C2M_CreateBattle() { ID = ProtocolID.C2M_CreateBattle; }
        public uint uMapID;
        public byte cPartyNum;
        /// <summary>Invite ID of the helping friend (SVR_DEFINE.LoginID2InviteID), 0 for none.</summary>
        public long FriendInviteID;
        /// <summary>New members of the team when it changed, else empty.</summary>
        public long[] lPartyMembers = new long[0];
        public long stamp;
    }
}
