/*
 * Request tagged ProtocolID.C2M_GetActivityAccItem carrying an activity ID (act_id) and a signed
 * want_id.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetActivityAccItem : ProtocolBase
    {
        public C2M_GetActivityAccItem() { ID = ProtocolID.C2M_GetActivityAccItem; }
        public uint act_id;
        public int want_id;
    }
}
