/*
 * Request tagged ProtocolID.C2M_RandomName carrying one byte, cSex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RandomName : ProtocolBase
    {
        public C2M_RandomName() { ID = ProtocolID.C2M_RandomName; }
        public byte cSex;
    }
}
