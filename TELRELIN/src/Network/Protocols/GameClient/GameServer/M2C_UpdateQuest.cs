/*
 * Carries a DB_QUEST_DATA array, as a u32 count followed by each record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateQuest : ProtocolBase
    {
        public M2C_UpdateQuest() { ID = ProtocolID.M2C_UpdateQuest; }

        public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[0];
    }
}
