/*
 * Field-less request; ProtocolID.C2M_DropGuild is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DropGuild : ProtocolBase
    {
        public C2M_DropGuild() { ID = ProtocolID.C2M_DropGuild; }
    }
}
