/*
 * Request tagged ProtocolID.C2M_GetMemberList carrying one byte type selector, aType.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetMemberList : ProtocolBase
    {
        public C2M_GetMemberList() { ID = ProtocolID.C2M_GetMemberList; }
        public byte aType;
    }
}
