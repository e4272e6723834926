/*
 * Carries a result byte, an M2C_SelfData written as its record only, hero and item arrays with u32
 * counts, and an inline M2C_AccResData.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEVerifyBattle : ProtocolBase
    {
        public M2C_PvEVerifyBattle() { ID = ProtocolID.M2C_PvEVerifyBattle; }

        public byte result;
        public M2C_SelfData mySelfData = new M2C_SelfData();
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}
