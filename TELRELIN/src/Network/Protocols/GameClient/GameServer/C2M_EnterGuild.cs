/*
 * Request tagged ProtocolID.C2M_EnterGuild with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_EnterGuild : ProtocolBase
    {
        public C2M_EnterGuild() { ID = ProtocolID.C2M_EnterGuild; }
    }
}
