/*
 * Carries a DB_HERO_DATA array, packed as a u32 count and then the records.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateHero : ProtocolBase
    {
        public M2C_UpdateHero() { ID = ProtocolID.M2C_UpdateHero; }

        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
