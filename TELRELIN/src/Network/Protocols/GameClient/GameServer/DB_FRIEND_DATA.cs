namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_FRIEND_DATA
    {
        public const int LINK_NUM_BASE = 10;
        public const int FEEL_PER_LINK = 10;

        public uint uStatus;
        public int nFeel;

        /// <summary>Link points a battle with a friend of this feeling gives: a base plus one per FEEL_PER_LINK feeling.</summary>
        public static int GetLinkNum(int nFeel)
        {
            return LINK_NUM_BASE + (nFeel > 0 ? nFeel / FEEL_PER_LINK : 0);
        }
    }
}
