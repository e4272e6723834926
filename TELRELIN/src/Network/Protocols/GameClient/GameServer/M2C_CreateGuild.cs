/*
 * Message carrying only a byte aResult, tagged ProtocolID.M2C_CreateGuild.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_CreateGuild : ProtocolBase
    {
        public M2C_CreateGuild() { ID = ProtocolID.M2C_CreateGuild; }

        public byte aResult;
    }
}
