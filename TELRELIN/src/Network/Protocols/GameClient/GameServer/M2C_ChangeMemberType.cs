/*
 * Message with a byte aResult and a MemberObj array that starts empty on construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ChangeMemberType : ProtocolBase
    {
        public M2C_ChangeMemberType() { ID = ProtocolID.M2C_ChangeMemberType; }

        public byte aResult;
        public MemberObj[] memberObjs = new MemberObj[0];
    }
}
