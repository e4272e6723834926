/*
 * Request tagged ProtocolID.C2M_GetPointCollection with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPointCollection : ProtocolBase
    {
        public C2M_GetPointCollection() { ID = ProtocolID.C2M_GetPointCollection; }
    }
}
