/*
 * Request with two uint IDs, uPicXID and uQuestID, under ProtocolID.C2M_ClearFavorabilityQuest.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ClearFavorabilityQuest : ProtocolBase
    {
        public C2M_ClearFavorabilityQuest() { ID = ProtocolID.C2M_ClearFavorabilityQuest; }
        public uint uPicXID;
        public uint uQuestID;
    }
}
