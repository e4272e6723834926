/*
 * Holds only a nested byte enum, CHG_RANK, whose single value AWAKENING is 10.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class HERO_DATA
    {
        public enum CHG_RANK : byte
        {
            AWAKENING = 10,
        }
    }
}
