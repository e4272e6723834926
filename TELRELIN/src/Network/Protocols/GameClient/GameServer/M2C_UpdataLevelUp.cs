/*
 * Carries an M2C_SelfData nested inline, written as its PlayerDBData record only.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdataLevelUp : ProtocolBase
    {
        public M2C_UpdataLevelUp() { ID = ProtocolID.M2C_UpdataLevelUp; }

        public M2C_SelfData SelfData = new M2C_SelfData();
    }
}
