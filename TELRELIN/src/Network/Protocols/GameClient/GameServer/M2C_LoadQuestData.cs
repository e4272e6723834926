/*
 * Carries an array of DB_QUEST_DATA, sent as a u32 count and then the records.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadQuestData : ProtocolBase
    {
        public M2C_LoadQuestData() { ID = ProtocolID.M2C_LoadQuestData; }

        public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[0];
    }
}
