/*
 * Request tagged ProtocolID.C2M_LoadActivityMap with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadActivityMap : ProtocolBase
    {
        public C2M_LoadActivityMap() { ID = ProtocolID.C2M_LoadActivityMap; }
    }
}
