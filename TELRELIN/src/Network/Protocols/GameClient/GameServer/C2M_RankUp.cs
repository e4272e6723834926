/*
 * Request tagged ProtocolID.C2M_RankUp naming one hero by unique ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RankUp : ProtocolBase
    {
        public C2M_RankUp() { ID = ProtocolID.C2M_RankUp; }
        public long lUniqID;
    }
}
