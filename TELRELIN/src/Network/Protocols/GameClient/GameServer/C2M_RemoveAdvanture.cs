/*
 * Request tagged ProtocolID.C2M_RemoveAdvanture carrying one byte slot index, cIndex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RemoveAdvanture : ProtocolBase
    {
        public C2M_RemoveAdvanture() { ID = ProtocolID.C2M_RemoveAdvanture; }
        public byte cIndex;
    }
}
