/*
 * Message with a byte result and a single DB_ACTIVITY_DATA record created new at construction.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetActivityData : ProtocolBase
    {
        public M2C_GetActivityData() { ID = ProtocolID.M2C_GetActivityData; }

        public byte result;
        public DB_ACTIVITY_DATA ActivityData = new DB_ACTIVITY_DATA();
    }
}
