/*
 * Uses ProtocolID.net_prt_combine_item as its ID. It carries a byte result, an M2C_AccResData
 * block and a DB_ITEM_DATA array that starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Reply to C2M_CombineItem: what the combines changed.</summary>
    public class M2C_CombineItem : ProtocolBase
    {
        public M2C_CombineItem() { ID = ProtocolID.net_prt_combine_item; }

        public byte result;
        public M2C_AccResData AccResData = new M2C_AccResData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
