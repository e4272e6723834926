/*
 * Request whose constructor sets ID to ProtocolID.net_prt_eat_hero; carries an array of unique
 * IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_EatHero : ProtocolBase
    {
        public C2M_EatHero() { ID = ProtocolID.net_prt_eat_hero; }
        public long[] lUniqID = new long[0];
    }
}
