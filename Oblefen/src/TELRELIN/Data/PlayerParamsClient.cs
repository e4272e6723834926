using TELRELIN.Data;

/// <summary>
/// The PlayerParams members that need the client: the country that the VIP tables depend on and
/// the guild counters that MainScreen keeps. In the global namespace so that every caller sees them.
/// </summary>
public static class PlayerParamsClient
{
    public static int GetVIPLevel(this PlayerParams playerParams)
    {
        return playerParams.GetVIPLevel(GData.GetCountryString());
    }

    /// <summary>Guild applications and unread guild messages waiting behind the social menu.</summary>
    public static int GetMenuSocialCount(this PlayerParams playerParams)
    {
        if (MainScreen.self == null)
            return 0;
        return MainScreen.self.m_GuildApplyNum + MainScreen.self.m_NoReadGuildMsgCount;
    }
}
