// Stand-in for the BiliBili/ShareJoy game SDK. It does nothing and answers nothing.
public static class BSGameSdk
{
    public static void notifyZone(string serverID, string serverName, string roleID, string roleName) { }
}
