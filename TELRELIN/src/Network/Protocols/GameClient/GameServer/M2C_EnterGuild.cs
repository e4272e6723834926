/*
 * Message with a byte aResult, a GuildObj for the guild and a MemberObj, guildMyInfo, both created
 * fresh.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_EnterGuild : ProtocolBase
    {
        public M2C_EnterGuild() { ID = ProtocolID.M2C_EnterGuild; }

        public byte aResult;
        public GuildObj guildInfo = new GuildObj();
        public MemberObj guildMyInfo = new MemberObj();
    }
}
