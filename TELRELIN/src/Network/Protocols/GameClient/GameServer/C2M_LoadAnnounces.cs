/*
 * Request tagged ProtocolID.C2M_LoadAnnounces with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadAnnounces : ProtocolBase
    {
        public C2M_LoadAnnounces() { ID = ProtocolID.C2M_LoadAnnounces; }
    }
}
