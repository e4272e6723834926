/*
 * Carries the client's tick count under net_prt_cs_request_time. ResponseServerTime sets the same
 * ID, so both pack as a u32 ID and one s64.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class RequestServerTime : ProtocolBase
    {
        public RequestServerTime() { ID = ProtocolID.net_prt_cs_request_time; }
        /// <summary>Client time (ticks) when sent.</summary>
        public long lClientTime;
    }
}
