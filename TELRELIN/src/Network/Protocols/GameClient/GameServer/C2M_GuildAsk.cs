/*
 * Request tagged ProtocolID.C2M_GuildAsk naming one guild by its lGid.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GuildAsk : ProtocolBase
    {
        public C2M_GuildAsk() { ID = ProtocolID.C2M_GuildAsk; }
        public long lGid;
    }
}
