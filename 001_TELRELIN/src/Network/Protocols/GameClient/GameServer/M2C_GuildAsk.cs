namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GuildAsk : ProtocolBase
    {
        public M2C_GuildAsk() { ID = ProtocolID.M2C_GuildAsk; }

        public byte aResult;
        public GuildObj[] guildList = new GuildObj[0];
        public string pNewGuildName = string.Empty;
        public string pOldGuildName = string.Empty;
    }
}
