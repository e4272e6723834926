/*
 * Message with a byte result and an M2C_AccResData block created fresh at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_FriendTicket : ProtocolBase
    {
        public M2C_FriendTicket() { ID = ProtocolID.M2C_FriendTicket; }

        public byte result;
        public M2C_AccResData AccResData = new M2C_AccResData();
    }
}
