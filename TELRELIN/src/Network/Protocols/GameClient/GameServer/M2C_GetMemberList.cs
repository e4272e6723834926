/*
 * Message with a byte aResult and a MemberObj array, the same layout as M2C_ChangeMemberType.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetMemberList : ProtocolBase
    {
        public M2C_GetMemberList() { ID = ProtocolID.M2C_GetMemberList; }

        public byte aResult;
        public MemberObj[] memberObjs = new MemberObj[0];
    }
}
