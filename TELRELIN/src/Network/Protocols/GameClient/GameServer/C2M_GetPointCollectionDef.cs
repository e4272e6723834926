/*
 * Request tagged ProtocolID.C2M_GetPointCollectionDef carrying an array of hero IDs, which starts
 * empty, not null.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPointCollectionDef : ProtocolBase
    {
        public C2M_GetPointCollectionDef() { ID = ProtocolID.C2M_GetPointCollectionDef; }
        public long[] lHeroIDs = new long[0];
    }
}
