/*
 * Request tagged ProtocolID.C2M_RenameGuild carrying the guild name, an empty string by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RenameGuild : ProtocolBase
    {
        public C2M_RenameGuild() { ID = ProtocolID.C2M_RenameGuild; }
        public string name = string.Empty;
    }
}
