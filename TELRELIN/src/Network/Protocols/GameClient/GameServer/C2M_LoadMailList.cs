/*
 * Request tagged ProtocolID.C2M_LoadMailList with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadMailList : ProtocolBase
    {
        public C2M_LoadMailList() { ID = ProtocolID.C2M_LoadMailList; }
    }
}
