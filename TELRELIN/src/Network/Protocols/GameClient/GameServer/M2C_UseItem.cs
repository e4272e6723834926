/*
 * Sets the ID net_prt_eat_item. It carries a result byte, an M2C_SelfData written as its record
 * only, and an M2C_AccResData, then hero and item arrays with counts.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>Reply to C2M_UseItem: what the used item changed.</summary>
    public class M2C_UseItem : ProtocolBase
    {
        public M2C_UseItem() { ID = ProtocolID.net_prt_eat_item; }

        public byte result;
        public M2C_SelfData mySelfData = new M2C_SelfData();
        public M2C_AccResData AccResData = new M2C_AccResData();
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
