/*
 * Message of ProtocolID.A2M_ImportantInfo with no fields of its own; its enum names one kind,
 * AIT_AP, value 4.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_ImportantInfo : ProtocolBase
    {
        /// <summary>Kinds of ServerSet entries.</summary>
        public enum ACTIVITY_INFO_TYPE : uint
        {
            AIT_AP = 4,
        }

        public A2M_ImportantInfo() { ID = ProtocolID.A2M_ImportantInfo; }
    }
}
