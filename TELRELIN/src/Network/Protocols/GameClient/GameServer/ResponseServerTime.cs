/*
 * Carries one server tick value under the same ID that RequestServerTime sets, so the packed
 * shapes of the two match.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class ResponseServerTime : ProtocolBase
    {
        public ResponseServerTime() { ID = ProtocolID.net_prt_cs_request_time; }
        /// <summary>Server time (ticks).</summary>
        public long lServerTime;
    }
}
