/*
 * Carries ServerSet records, each packed as its two uints, two longs and a double, in that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadServerSet : ProtocolBase
    {
        public M2C_LoadServerSet() { ID = ProtocolID.M2C_LoadServerSet; }

        public ServerSet[] ServerSets = new ServerSet[0];
    }
}
