/*
 * Carries a DB_ITEM_DATA array, packed as a u32 count and then each record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReloadItemData : ProtocolBase
    {
        public M2C_ReloadItemData() { ID = ProtocolID.M2C_ReloadItemData; }

        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
