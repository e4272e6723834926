/*
 * Message with a byte aResult, a bool bMoreMsg and a GuildMsgObj array that starts empty. The
 * using directive imports the ChatServer protocol namespace.
 */
using TELRELIN.Network.Protocols.GameClient.ChatServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetOldGuildMsg : ProtocolBase
    {
        public M2C_GetOldGuildMsg() { ID = ProtocolID.M2C_GetOldGuildMsg; }

        public byte aResult;
        public bool bMoreMsg;
        public GuildMsgObj[] guildMsg = new GuildMsgObj[0];
    }
}
