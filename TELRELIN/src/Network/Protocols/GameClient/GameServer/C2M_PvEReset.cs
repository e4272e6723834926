/*
 * Request tagged ProtocolID.C2M_PvEReset with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvEReset : ProtocolBase
    {
        public C2M_PvEReset() { ID = ProtocolID.C2M_PvEReset; }
    }
}
