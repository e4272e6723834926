/*
 * Request tagged ProtocolID.C2M_SaveParty carrying a party number byte and an array of hero unique
 * IDs, empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_SaveParty : ProtocolBase
    {
        public C2M_SaveParty() { ID = ProtocolID.C2M_SaveParty; }
        public byte cPartyNum;
        public long[] HeroUniqIDs = new long[0];
    }
}
