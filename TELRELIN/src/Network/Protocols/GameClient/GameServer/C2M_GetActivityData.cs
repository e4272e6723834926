/*
 * Request tagged ProtocolID.C2M_GetActivityData that names one activity by its uActivityID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetActivityData : ProtocolBase
    {
        public C2M_GetActivityData() { ID = ProtocolID.C2M_GetActivityData; }
        public uint uActivityID;
    }
}
