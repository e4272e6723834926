namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public static class SVR_DEFINE
    {
        public const string PPKEYS_HERO_SELECT_SORT = "PPKEYS_HERO_SELECT_SORT";
        public const string PPKEYS_FRIEND_SELECT_SORT = "PPKEYS_FRIEND_SELECT_SORT";
        public const string PPKEYS_HERO_DETAIL_SCROLL = "PPKEYS_HERO_DETAIL_SCROLL";
        public const long INVITE_ID_BASE = 100000000L;

        /// <summary>The ID a player is invited to a battle by, made from the login ID.</summary>
        public static long LoginID2InviteID(long lLoginID)
        {
            return lLoginID + INVITE_ID_BASE;
        }
    }
}
