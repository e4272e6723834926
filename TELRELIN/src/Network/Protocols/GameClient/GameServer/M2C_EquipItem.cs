/*
 * Message with a byte result, one hero's DB_HERO_DATA and a DB_ITEM_DATA array that starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_EquipItem : ProtocolBase
    {
        public M2C_EquipItem() { ID = ProtocolID.M2C_EquipItem; }

        public byte result;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
