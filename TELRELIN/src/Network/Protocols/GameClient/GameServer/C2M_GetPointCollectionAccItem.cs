/*
 * Request tagged ProtocolID.C2M_GetPointCollectionAccItem carrying only a signed want_id, which is
 * 0 unless set.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPointCollectionAccItem : ProtocolBase
    {
        public C2M_GetPointCollectionAccItem() { ID = ProtocolID.C2M_GetPointCollectionAccItem; }
        public int want_id;
    }
}
