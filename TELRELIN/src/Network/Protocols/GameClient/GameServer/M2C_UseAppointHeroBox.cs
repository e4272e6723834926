/*
 * Carries a result byte, then a hero array and an item array, each written as a u32 count and the
 * records.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UseAppointHeroBox : ProtocolBase
    {
        public M2C_UseAppointHeroBox() { ID = ProtocolID.M2C_UseAppointHeroBox; }

        public byte result;
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
    }
}
