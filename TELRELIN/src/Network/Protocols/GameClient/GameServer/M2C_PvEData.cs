/*
 * Carries only a result byte after the u32 ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_PvEData : ProtocolBase
    {
        public M2C_PvEData() { ID = ProtocolID.M2C_PvEData; }

        public byte result;
    }
}
