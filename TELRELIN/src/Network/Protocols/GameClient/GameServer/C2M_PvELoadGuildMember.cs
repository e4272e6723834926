/*
 * Request tagged ProtocolID.C2M_PvELoadGuildMember with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PvELoadGuildMember : ProtocolBase
    {
        public C2M_PvELoadGuildMember() { ID = ProtocolID.C2M_PvELoadGuildMember; }
    }
}
