/*
 * Request tagged ProtocolID.C2M_GetInviteBattleFriend carrying a single long value named stamp.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetInviteBattleFriend : ProtocolBase
    {
        public C2M_GetInviteBattleFriend() { ID = ProtocolID.C2M_GetInviteBattleFriend; }
        public long stamp;
    }
}
