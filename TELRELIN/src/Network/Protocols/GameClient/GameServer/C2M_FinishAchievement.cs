/*
 * Request tagged ProtocolID.C2M_FinishAchievement carrying an array of quest IDs, which is empty
 * until filled.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FinishAchievement : ProtocolBase
    {
        public C2M_FinishAchievement() { ID = ProtocolID.C2M_FinishAchievement; }
        public uint[] uQuestIDs = new uint[0];
    }
}
