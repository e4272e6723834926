/*
 * Carries only a version string, under the ID net_prt_map_login.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_MapLogin : ProtocolBase
    {
        public M2C_MapLogin() { ID = ProtocolID.net_prt_map_login; }

        public string version = string.Empty;
    }
}
