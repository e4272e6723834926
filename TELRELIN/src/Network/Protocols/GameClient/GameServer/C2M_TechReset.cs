/*
 * Request tagged ProtocolID.C2M_TechReset with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_TechReset : ProtocolBase
    {
        public C2M_TechReset() { ID = ProtocolID.C2M_TechReset; }
    }
}
