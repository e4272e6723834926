/*
 * Request tagged ProtocolID.C2M_GetGuildCommission with no payload beyond its ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetGuildCommission : ProtocolBase
    {
        public C2M_GetGuildCommission() { ID = ProtocolID.C2M_GetGuildCommission; }
    }
}
