/*
 * Request carrying one long ID under ProtocolID.C2M_DeleteMail.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DeleteMail : ProtocolBase
    {
        public C2M_DeleteMail() { ID = ProtocolID.C2M_DeleteMail; }
        public long lID;
    }
}
