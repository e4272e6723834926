/*
 * Message carrying only a byte result, tagged ProtocolID.M2C_BattleError.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_BattleError : ProtocolBase
    {
        public M2C_BattleError() { ID = ProtocolID.M2C_BattleError; }

        public byte result;
    }
}
