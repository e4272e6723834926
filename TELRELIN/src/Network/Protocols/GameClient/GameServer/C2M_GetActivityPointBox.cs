/*
 * Request tagged ProtocolID.C2M_GetActivityPointBox that names one activity by its act_id.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetActivityPointBox : ProtocolBase
    {
        public C2M_GetActivityPointBox() { ID = ProtocolID.C2M_GetActivityPointBox; }
        public uint act_id;
    }
}
