/*
 * Carries one long, lSwitchFlag, after the u32 ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SNSwitch : ProtocolBase
    {
        public M2C_SNSwitch() { ID = ProtocolID.M2C_SNSwitch; }

        public long lSwitchFlag;
    }
}
