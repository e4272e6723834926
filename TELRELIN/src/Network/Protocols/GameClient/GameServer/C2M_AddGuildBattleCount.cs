/*
 * Field-less request; ProtocolID.C2M_AddGuildBattleCount is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AddGuildBattleCount : ProtocolBase
    {
        public C2M_AddGuildBattleCount() { ID = ProtocolID.C2M_AddGuildBattleCount; }
    }
}
