/*
 * Carries a result byte, an M2C_AccResData, and an M2C_PointsData written as just its two ints.
 * Item and hero arrays follow, each with a u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEGetChest : ProtocolBase
    {
        public M2C_PvEGetChest() { ID = ProtocolID.M2C_PvEGetChest; }

        public byte result;
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
