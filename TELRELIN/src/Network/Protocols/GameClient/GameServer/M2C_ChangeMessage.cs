/*
 * Message whose only payload is an M2C_SelfData block, created fresh in the field initializer.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeMessage : ProtocolBase
    {
        public M2C_ChangeMessage() { ID = ProtocolID.M2C_ChangeMessage; }

        public M2C_SelfData SelfData = new M2C_SelfData();
    }
}
