/*
 * Uses ProtocolID.net_prt_guild_ask. It holds a byte aResult, a GuildObj array, and new and old
 * guild name strings, both starting as string.Empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GuildAsk : ProtocolBase
    {
        public M2C_GuildAsk() { ID = ProtocolID.net_prt_guild_ask; }

        public byte aResult;
        public GuildObj[] guildList = new GuildObj[0];
        public string pNewGuildName = string.Empty;
        public string pOldGuildName = string.Empty;
    }
}
