namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>One saved team: unique IDs of its heroes, 0 for an empty slot.</summary>
    public class DB_PARTY
    {
        public long lMain1;
        public long lMain2;
        public long lMain3;
        public long lMain4;
        public long lSub1;
        public long lSub2;
    }
}
