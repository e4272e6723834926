/*
 * Carries a result byte, aResult, and a MemberObj array preceded by its u32 count.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReplyGuildRecruit : ProtocolBase
    {
        public M2C_ReplyGuildRecruit() { ID = ProtocolID.M2C_ReplyGuildRecruit; }

        public byte aResult;
        public MemberObj[] memberObjs = new MemberObj[0];
    }
}
