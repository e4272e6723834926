/*
 * Message with no payload fields; only the ID its constructor sets distinguishes it.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetVariousInfo : ProtocolBase
    {
        public M2C_GetVariousInfo() { ID = ProtocolID.M2C_GetVariousInfo; }
    }
}
