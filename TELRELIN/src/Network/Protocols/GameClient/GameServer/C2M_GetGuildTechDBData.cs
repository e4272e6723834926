/*
 * Request tagged ProtocolID.C2M_GetGuildTechDBData carrying a single int named result, 0 by
 * default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetGuildTechDBData : ProtocolBase
    {
        public C2M_GetGuildTechDBData() { ID = ProtocolID.C2M_GetGuildTechDBData; }
        public int result;
    }
}
