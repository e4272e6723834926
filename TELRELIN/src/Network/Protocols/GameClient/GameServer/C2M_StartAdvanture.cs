/*
 * Request tagged ProtocolID.C2M_StartAdvanture carrying three arrays, slot indexes, hero unique
 * IDs and group IDs, all empty by default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_StartAdvanture : ProtocolBase
    {
        public C2M_StartAdvanture() { ID = ProtocolID.C2M_StartAdvanture; }
        public byte[] cIndexs = new byte[0];
        public long[] lHeroUniqIDs = new long[0];
        public int[] nGroupIDs = new int[0];
    }
}
