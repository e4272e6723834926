/*
 * A special map entry: map ID, announcement picture ID, and start and end times.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_SPMAP_DATA
    {
        public uint uMapID;
        public uint uAnnPicID;
        public long lStartTime;
        public long lEndTime;
    }
}
