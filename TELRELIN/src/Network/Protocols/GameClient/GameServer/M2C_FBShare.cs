/*
 * Message carrying only a byte result under ProtocolID.M2C_FBShare.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_FBShare : ProtocolBase
    {
        public M2C_FBShare() { ID = ProtocolID.M2C_FBShare; }

        public byte result;
    }
}
