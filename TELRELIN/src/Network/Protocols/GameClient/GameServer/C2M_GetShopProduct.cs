/*
 * Request tagged ProtocolID.C2M_GetShopProduct carrying one byte product type, 0 by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetShopProduct : ProtocolBase
    {
        public C2M_GetShopProduct() { ID = ProtocolID.C2M_GetShopProduct; }
        public byte ProductType;
    }
}
