/*
 * Message with a byte result and a long lID, both plain value fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DeleteMail : ProtocolBase
    {
        public M2C_DeleteMail() { ID = ProtocolID.M2C_DeleteMail; }

        public byte result;
        public long lID;
    }
}
