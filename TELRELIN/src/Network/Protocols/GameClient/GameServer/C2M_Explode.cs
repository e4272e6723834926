/*
 * Request tagged ProtocolID.C2M_Explode carrying an array of unique IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_Explode : ProtocolBase
    {
        public C2M_Explode() { ID = ProtocolID.C2M_Explode; }
        public long[] lUniqID = new long[0];
    }
}
