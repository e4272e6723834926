/*
 * Request tagged ProtocolID.C2M_PointCollectionCreateBattle whose only payload is selete_id, which
 * defaults to 0, the first defender.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_PointCollectionCreateBattle : ProtocolBase
    {
        public C2M_PointCollectionCreateBattle() { ID = ProtocolID.C2M_PointCollectionCreateBattle; }
        /// <summary>Chosen defender, 0 to 2.</summary>
        public int selete_id;
    }
}
