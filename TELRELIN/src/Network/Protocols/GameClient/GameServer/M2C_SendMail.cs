/*
 * Carries a result byte followed by an M2C_AccResData, packed inline as its fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SendMail : ProtocolBase
    {
        public M2C_SendMail() { ID = ProtocolID.M2C_SendMail; }

        public byte result;
        public M2C_AccResData aAccResData = new M2C_AccResData();
    }
}
