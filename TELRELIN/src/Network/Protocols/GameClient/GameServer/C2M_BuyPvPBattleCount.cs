/*
 * Field-less request; ProtocolID.C2M_BuyPvPBattleCount is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_BuyPvPBattleCount : ProtocolBase
    {
        public C2M_BuyPvPBattleCount() { ID = ProtocolID.C2M_BuyPvPBattleCount; }
    }
}
