/*
 * Message with a byte result, a new GuildObj named newGuildInfo and a MemberObj array that starts
 * empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DoUsurpTheThrone : ProtocolBase
    {
        public M2C_DoUsurpTheThrone() { ID = ProtocolID.M2C_DoUsurpTheThrone; }

        public byte result;
        public GuildObj newGuildInfo = new GuildObj();
        public MemberObj[] cMemberObjs = new MemberObj[0];
    }
}
