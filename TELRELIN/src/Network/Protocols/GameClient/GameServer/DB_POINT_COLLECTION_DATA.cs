namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_POINT_COLLECTION_DATA
    {
        public int iPoint;
        public int iWinCount;
        /// <summary>Collected rewards, one bit per reward step.</summary>
        public uint uGetFlag;
        /// <summary>Server time (ticks) when AP is full again.</summary>
        public long lAP;
    }
}
