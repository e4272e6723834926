/*
 * Field-less request; ProtocolID.C2M_CheckDropRate is all it holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CheckDropRate : ProtocolBase
    {
        public C2M_CheckDropRate() { ID = ProtocolID.C2M_CheckDropRate; }
    }
}
