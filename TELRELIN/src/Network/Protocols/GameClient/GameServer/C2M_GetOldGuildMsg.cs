/*
 * Request tagged ProtocolID.C2M_GetOldGuildMsg carrying a single long time value.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetOldGuildMsg : ProtocolBase
    {
        public C2M_GetOldGuildMsg() { ID = ProtocolID.C2M_GetOldGuildMsg; }
        public long lTime;
    }
}
