/*
 * Request carrying one guild name string, the lower-case field name, which starts empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CreateGuild : ProtocolBase
    {
        public C2M_CreateGuild() { ID = ProtocolID.C2M_CreateGuild; }
        public string name = string.Empty;
    }
}
