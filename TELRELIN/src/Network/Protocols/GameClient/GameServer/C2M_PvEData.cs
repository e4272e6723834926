/*
 * Request tagged ProtocolID.C2M_PvEData with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvEData : ProtocolBase
    {
        public C2M_PvEData() { ID = ProtocolID.C2M_PvEData; }
    }
}
