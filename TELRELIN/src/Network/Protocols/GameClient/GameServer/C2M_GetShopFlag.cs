/*
 * Request tagged ProtocolID.C2M_GetShopFlag with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetShopFlag : ProtocolBase
    {
        public C2M_GetShopFlag() { ID = ProtocolID.C2M_GetShopFlag; }
    }
}
