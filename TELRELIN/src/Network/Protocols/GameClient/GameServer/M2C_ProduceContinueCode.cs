/*
 * Carries a result byte followed by the pCode string, in that order on the wire.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ProduceContinueCode : ProtocolBase
    {
        public M2C_ProduceContinueCode() { ID = ProtocolID.M2C_ProduceContinueCode; }

        public byte result;
        public string pCode = string.Empty;
    }
}
