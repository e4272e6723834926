/*
 * Message with a byte result and a DB_HERO_DATA array, which starts empty rather than null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeMainHero : ProtocolBase
    {
        public M2C_ChangeMainHero() { ID = ProtocolID.M2C_ChangeMainHero; }

        public byte result;
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
