/*
 * Request tagged ProtocolID.C2M_LoadMainWndData with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadMainWndData : ProtocolBase
    {
        public C2M_LoadMainWndData() { ID = ProtocolID.C2M_LoadMainWndData; }
    }
}
