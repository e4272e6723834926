/*
 * Request tagged ProtocolID.C2M_SellItem naming an item by unique ID and an unsigned sell count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SellItem : ProtocolBase
    {
        public C2M_SellItem() { ID = ProtocolID.C2M_SellItem; }
        public long lItemUniqueID;
        public uint uSellNum;
    }
}
