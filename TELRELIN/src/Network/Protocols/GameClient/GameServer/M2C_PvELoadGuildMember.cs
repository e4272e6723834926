/*
 * Carries a result byte and an array of MemberObj; each member is written as its five fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvELoadGuildMember : ProtocolBase
    {
        public M2C_PvELoadGuildMember() { ID = ProtocolID.M2C_PvELoadGuildMember; }

        public byte result;
        public MemberObj[] memberObjs = new MemberObj[0];
    }
}
