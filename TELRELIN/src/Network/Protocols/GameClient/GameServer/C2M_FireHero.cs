/*
 * Request tagged ProtocolID.C2M_FireHero carrying an array of unique IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FireHero : ProtocolBase
    {
        public C2M_FireHero() { ID = ProtocolID.C2M_FireHero; }
        public long[] lUniqID = new long[0];
    }
}
