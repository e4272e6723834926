/*
 * Progress of one quest: its ID, a step byte and a finish count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_QUEST_DATA
    {
        public uint uQuestID;
        public byte cStep;
        public uint uFinCnt1;
    }
}
