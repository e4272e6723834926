/*
 * Request tagged ProtocolID.C2M_LockHero naming one hero by unique ID and a lock flag.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LockHero : ProtocolBase
    {
        public C2M_LockHero() { ID = ProtocolID.C2M_LockHero; }
        public long lUniqID;
        public bool bLock;
    }
}
