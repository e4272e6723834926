/*
 * Message with a single GuildObj, myGuildInfo, and a GuildObj array, guildList, that starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetGuildList : ProtocolBase
    {
        public M2C_GetGuildList() { ID = ProtocolID.M2C_GetGuildList; }

        public GuildObj myGuildInfo = new GuildObj();
        public GuildObj[] guildList = new GuildObj[0];
    }
}
