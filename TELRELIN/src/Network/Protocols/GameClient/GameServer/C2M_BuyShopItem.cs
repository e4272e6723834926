/*
 * Shop purchase request: a shop row ID, a currency byte and an unsigned count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyShopItem : ProtocolBase
    {
        public C2M_BuyShopItem() { ID = ProtocolID.C2M_BuyShopItem; }
        public uint uShopID;
        public byte cCurrency;
        public uint uCount;
    }
}
