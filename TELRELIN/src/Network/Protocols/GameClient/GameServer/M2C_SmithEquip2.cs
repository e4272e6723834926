/*
 * Carries a result byte and a cEquipType byte, one inline DB_HERO_DATA, an item array with its
 * count, then an inline M2C_AccResData.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SmithEquip2 : ProtocolBase
    {
        public M2C_SmithEquip2() { ID = ProtocolID.M2C_SmithEquip2; }

        public byte result;
        public byte cEquipType;
        public DB_HERO_DATA heroData = new DB_HERO_DATA();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}
