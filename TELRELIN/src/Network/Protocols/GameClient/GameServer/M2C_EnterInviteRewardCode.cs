/*
 * Message carrying only a byte result under ProtocolID.M2C_EnterInviteRewardCode.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_EnterInviteRewardCode : ProtocolBase
    {
        public M2C_EnterInviteRewardCode() { ID = ProtocolID.M2C_EnterInviteRewardCode; }

        public byte result;
    }
}
