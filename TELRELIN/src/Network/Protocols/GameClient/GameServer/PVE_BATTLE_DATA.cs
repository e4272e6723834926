/*
 * A plain record with one int, packed as four bytes when nested.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVE_BATTLE_DATA
    {
        public int iPvEPoint;
    }
}
