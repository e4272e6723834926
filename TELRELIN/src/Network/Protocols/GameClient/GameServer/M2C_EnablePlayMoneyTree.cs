/*
 * Message carrying only a byte aResult under ProtocolID.M2C_EnablePlayMoneyTree.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_EnablePlayMoneyTree : ProtocolBase
    {
        public M2C_EnablePlayMoneyTree() { ID = ProtocolID.M2C_EnablePlayMoneyTree; }

        public byte aResult;
    }
}
