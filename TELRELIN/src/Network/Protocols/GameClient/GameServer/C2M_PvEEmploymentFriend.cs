/*
 * Request tagged ProtocolID.C2M_PvEEmploymentFriend naming one account by its lAid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvEEmploymentFriend : ProtocolBase
    {
        public C2M_PvEEmploymentFriend() { ID = ProtocolID.C2M_PvEEmploymentFriend; }
        public long lAid;
    }
}
