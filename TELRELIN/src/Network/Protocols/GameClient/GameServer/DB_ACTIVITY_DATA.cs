namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_ACTIVITY_DATA
    {
        public uint act_id;
        public int totalpoints;
        /// <summary>Collected rewards, one bit per reward step.</summary>
        public uint flag;
    }
}
