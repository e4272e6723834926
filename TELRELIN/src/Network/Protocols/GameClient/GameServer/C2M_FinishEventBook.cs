/*
 * Request tagged ProtocolID.C2M_FinishEventBook carrying an array of quest IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FinishEventBook : ProtocolBase
    {
        public C2M_FinishEventBook() { ID = ProtocolID.C2M_FinishEventBook; }
        public uint[] uQuestIDs = new uint[0];
    }
}
