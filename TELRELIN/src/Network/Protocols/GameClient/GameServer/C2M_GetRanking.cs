/*
 * Request tagged ProtocolID.C2M_GetRanking carrying a ranking type byte and an activity ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetRanking : ProtocolBase
    {
        public C2M_GetRanking() { ID = ProtocolID.C2M_GetRanking; }
        public byte eType;
        public uint uActID;
    }
}
