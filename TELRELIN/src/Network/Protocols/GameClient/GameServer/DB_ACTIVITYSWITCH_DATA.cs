/*
 * Record pairing an activity ID with a picture ID and a signed big_pic_id.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ACTIVITYSWITCH_DATA
    {
        public uint act_id;
        public uint pic_id;
        public int big_pic_id;
    }
}
