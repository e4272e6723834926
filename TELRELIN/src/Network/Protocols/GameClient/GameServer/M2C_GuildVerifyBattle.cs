/*
 * Message with a byte result, an M2C_SelfData block, DB_HERO_DATA and DB_ITEM_DATA arrays, and an
 * M2C_AccResData block. Every reference field starts non-null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GuildVerifyBattle : ProtocolBase
    {
        public M2C_GuildVerifyBattle() { ID = ProtocolID.M2C_GuildVerifyBattle; }

        public byte result;
        public M2C_SelfData mySelfData = new M2C_SelfData();
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}
