/*
 * Request tagged ProtocolID.C2M_GuildCreateBattle carrying a map ID and four hero ID slots, each 0
 * until filled.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GuildCreateBattle : ProtocolBase
    {
        public C2M_GuildCreateBattle() { ID = ProtocolID.C2M_GuildCreateBattle; }
        public uint uMapID;
        public long[] lHeroIDs = new long[4];
    }
}
