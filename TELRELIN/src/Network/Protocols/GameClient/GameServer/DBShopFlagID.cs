/*
 * Five slot IDs, 0 to 4, each an index into DB_SHOP_FLAG.uItemIDs; for example
 * DB_SHOP_FLAG_EQUIP50 selects element 3.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Random-pack slots of DB_SHOP_FLAG.</summary>
    public enum DBShopFlagID : uint
    {
        DB_SHOP_FLAG_HERO = 0,
        DB_SHOP_FLAG_ITEM_100 = 1,
        DB_SHOP_FLAG_ITEM_105 = 2,
        DB_SHOP_FLAG_EQUIP50 = 3,
        DB_SHOP_FLAG_EQUIP60 = 4,
    }
}
