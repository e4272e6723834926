/*
 * One advanture slot: its index, hero unique ID, advanture group ID and finish time.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ADVANTURE_DATA
    {
        public byte cIndex;
        public long lHeroUniqueID;
        public uint uAdvantureGroupID;
        public long lFinishTime;
    }
}
