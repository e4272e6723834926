/*
 * Carries a result byte, followed by a DB_HERO_DATA array with its u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LockHeroResult : ProtocolBase
    {
        public M2C_LockHeroResult() { ID = ProtocolID.M2C_LockHeroResult; }

        public byte result;
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
