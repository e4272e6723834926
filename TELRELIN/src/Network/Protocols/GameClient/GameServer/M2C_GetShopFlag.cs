/*
 * Message whose only payload is a DB_SHOP_FLAG record, created new at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetShopFlag : ProtocolBase
    {
        public M2C_GetShopFlag() { ID = ProtocolID.M2C_GetShopFlag; }

        public DB_SHOP_FLAG ShopFlag = new DB_SHOP_FLAG();
    }
}
