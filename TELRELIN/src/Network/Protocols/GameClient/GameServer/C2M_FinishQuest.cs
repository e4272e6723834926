/*
 * Request tagged ProtocolID.C2M_FinishQuest carrying an array of quest IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FinishQuest : ProtocolBase
    {
        public C2M_FinishQuest() { ID = ProtocolID.C2M_FinishQuest; }
        public uint[] uQuestIDs = new uint[0];
    }
}
