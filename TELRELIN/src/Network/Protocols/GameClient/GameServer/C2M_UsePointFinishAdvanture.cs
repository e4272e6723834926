/*
 * Request tagged ProtocolID.C2M_UsePointFinishAdvanture carrying cIndexs, which here is one byte
 * index, not an array.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UsePointFinishAdvanture : ProtocolBase
    {
        public C2M_UsePointFinishAdvanture() { ID = ProtocolID.C2M_UsePointFinishAdvanture; }
        public byte cIndexs;
    }
}
