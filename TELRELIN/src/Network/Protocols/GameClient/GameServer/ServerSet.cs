namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>A server-side event setting for an area.</summary>
    public class ServerSet
    {
        public uint uArea;
        /// <summary>A2M_ImportantInfo.ACTIVITY_INFO_TYPE.</summary>
        public uint uType;
        /// <summary>Start and end (server ticks); 0 leaves that side open.</summary>
        public long lST;
        public long lED;
        public double dValue;
    }
}
