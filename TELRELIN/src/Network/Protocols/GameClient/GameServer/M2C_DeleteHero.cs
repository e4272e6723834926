/*
 * Message listing hero unique IDs as a long array that starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DeleteHero : ProtocolBase
    {
        public M2C_DeleteHero() { ID = ProtocolID.M2C_DeleteHero; }

        public long[] HerolUniqIDs = new long[0];
    }
}
