/*
 * Message with a byte aResult and a GuildObj, myGuildInfo, created new at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DropGuild : ProtocolBase
    {
        public M2C_DropGuild() { ID = ProtocolID.M2C_DropGuild; }

        public byte aResult;
        public GuildObj myGuildInfo = new GuildObj();
    }
}
