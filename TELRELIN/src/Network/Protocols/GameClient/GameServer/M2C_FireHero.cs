/*
 * Message with a byte result and a long array of hero unique IDs that starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_FireHero : ProtocolBase
    {
        public M2C_FireHero() { ID = ProtocolID.M2C_FireHero; }

        public byte result;
        public long[] HerolUniqIDs = new long[0];
    }
}
