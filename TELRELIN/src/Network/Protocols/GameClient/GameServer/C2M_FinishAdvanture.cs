/*
 * Request tagged ProtocolID.C2M_FinishAdvanture carrying an array of byte slot indexes, empty by
 * default.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_FinishAdvanture : ProtocolBase
    {
        public C2M_FinishAdvanture() { ID = ProtocolID.C2M_FinishAdvanture; }
        public byte[] cIndexs = new byte[0];
    }
}
