// Stand-in for the native channel SDK bridge (BiliBili and UC sign-in, zones, billing). It does
// nothing and answers nothing (no sign-in result, no product list), except that a payment is
// answered unpaid: the callback on the object named at BLGameSdkInit gets "fail".
namespace TELRELIN
{
    public static class Native
    {
        static string s_CallbackObject = "GameMainObject";

        public static void BLGameSdkInit(string gameObjectName, string merchantID, string appID, string serverID, string appKey) { s_CallbackObject = gameObjectName; }
        public static void BLGameSdkLogin(string callbackName) { }
        public static void BLGameSdkNotifyZone(string serverID, string serverName, string roleID, string roleName) { }
        public static void BLGameSdkPayPoint(string callbackName, string sku, string tradeNo, long lPrice, string subject, long lPoint, string productName, string serverID, string accessToken)
        {
            foreach (UnityEngine.GameObject go in UnityEngine.Engine.Roots)
            {
                if (go.name == s_CallbackObject)
                    go.SendMessage(callbackName, "fail", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
        public static void RequestProduct(string gameObjectName, string callbackName) { }
        public static void UCChooseServer(string serverID, string serverName) { }
        public static void UCCreateRole(string roleID, string roleName) { }
        public static void UCEnterGame(string serverID, string serverName, string roleID, string roleName, string roleLevel, string points) { }
        public static void UCExitGame(string gameObjectName, string callbackName) { }
        public static void UCLevelUp(string roleID, string roleName, string roleLevel, string points) { }
    }
}
