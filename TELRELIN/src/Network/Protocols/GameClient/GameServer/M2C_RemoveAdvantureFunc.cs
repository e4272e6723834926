/*
 * Carries a result byte, then an adventure array and a hero array, each with its own u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RemoveAdvantureFunc : ProtocolBase
    {
        public M2C_RemoveAdvantureFunc() { ID = ProtocolID.M2C_RemoveAdvantureFunc; }

        public byte result;
        public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];
        public DB_HERO_DATA[] HeroDatas = new DB_HERO_DATA[0];
    }
}
