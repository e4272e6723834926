/*
 * Request tagged ProtocolID.C2M_GetGuildList with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetGuildList : ProtocolBase
    {
        public C2M_GetGuildList() { ID = ProtocolID.C2M_GetGuildList; }
    }
}
