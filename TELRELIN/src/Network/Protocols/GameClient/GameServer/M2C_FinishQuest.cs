/*
 * Message with a byte result, a DB_QUEST_DATA record, M2C_AccResData and M2C_PointsData blocks,
 * and item and hero arrays, all non-null at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_FinishQuest : ProtocolBase
    {
        public M2C_FinishQuest() { ID = ProtocolID.M2C_FinishQuest; }

        public byte result;
        public DB_QUEST_DATA QuestData = new DB_QUEST_DATA();
        public M2C_AccResData AccResData = new M2C_AccResData();
        public M2C_PointsData PointsData = new M2C_PointsData();
        public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
