/*
 * Carries a result byte and an array of GuildMsgObj with its count; GuildMsgObj comes from the
 * ChatServer namespace imported here.
 */
using TELRELIN.Network.Protocols.GameClient.ChatServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SendGuildMsg : ProtocolBase
    {
        public M2C_SendGuildMsg() { ID = ProtocolID.net_prt_send_message; }

        public byte aResult;
        public GuildMsgObj[] guildMsg = new GuildMsgObj[0];
    }
}
