/*
 * Wraps one PlayerDBData record; messages that nest this one write only that record.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SelfData : ProtocolBase
    {
        public M2C_SelfData() { ID = ProtocolID.M2C_SelfData; }

        public PlayerDBData SelfData = new PlayerDBData();
    }
}
