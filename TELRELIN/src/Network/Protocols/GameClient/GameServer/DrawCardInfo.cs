/*
 * One draw-card entry: a hero ID and an int sort value.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DrawCardInfo
    {
        public uint uHeroID;
        public int nSort;
    }
}
