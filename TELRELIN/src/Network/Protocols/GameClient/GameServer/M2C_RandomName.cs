/*
 * Carries only the pName string after the u32 ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_RandomName : ProtocolBase
    {
        public M2C_RandomName() { ID = ProtocolID.M2C_RandomName; }

        public string pName = string.Empty;
    }
}
