/*
 * Carries a result byte followed by the name string, in that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RenameGuild : ProtocolBase
    {
        public M2C_RenameGuild() { ID = ProtocolID.M2C_RenameGuild; }

        public byte result;
        public string name = string.Empty;
    }
}
