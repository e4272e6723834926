/*
 * Request tagged ProtocolID.C2M_UpdateQuest carrying one byte, update_type.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_UpdateQuest : ProtocolBase
    {
        public C2M_UpdateQuest() { ID = ProtocolID.C2M_UpdateQuest; }
        public byte update_type;
    }
}
