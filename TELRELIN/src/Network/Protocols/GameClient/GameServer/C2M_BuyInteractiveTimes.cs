/*
 * Field-less request; ProtocolID.C2M_BuyInteractiveTimes is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyInteractiveTimes : ProtocolBase
    {
        public C2M_BuyInteractiveTimes() { ID = ProtocolID.C2M_BuyInteractiveTimes; }
    }
}
