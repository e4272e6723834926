/*
 * Carries a result byte, a GuildObj record packed inline, and a MemberObj array with its count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ResetLeader : ProtocolBase
    {
        public M2C_ResetLeader() { ID = ProtocolID.M2C_ResetLeader; }

        public byte result;
        public GuildObj newGuildInfo = new GuildObj();
        public MemberObj[] cMemberObjs = new MemberObj[0];
    }
}
