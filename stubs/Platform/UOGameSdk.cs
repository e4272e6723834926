// Stand-in for the UO channel SDK. It does nothing and answers nothing.
public static class UOGameSdk
{
    public static void ChooseServer(string serverID, string serverName, string sid) { }
    public static void CreateRole(string roleID, string roleName) { }
    public static void EnterGame(string serverID, string serverName, string roleID, string roleName, string roleLevel, string points, string sid) { }
    public static void ExitGame(string gameObjectName, string callbackName) { }
    public static void LevelUp(string roleID, string roleName, string roleLevel, string points) { }
}
