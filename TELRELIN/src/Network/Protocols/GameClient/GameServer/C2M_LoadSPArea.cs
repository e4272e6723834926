/*
 * Request tagged ProtocolID.C2M_LoadSPArea with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadSPArea : ProtocolBase
    {
        public C2M_LoadSPArea() { ID = ProtocolID.C2M_LoadSPArea; }
    }
}
