/*
 * Request tagged ProtocolID.C2M_LoadServerSet with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadServerSet : ProtocolBase
    {
        public C2M_LoadServerSet() { ID = ProtocolID.C2M_LoadServerSet; }
    }
}
