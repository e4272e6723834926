// Stand-in for the in-game web page window. It opens no page; closing it removes the window.
public class UnityWebView : GeneralWnd<UnityWebView>
{
    public void ActivateWebView(string url, bool bShow) { }

    public void CloseWnd(UnityEngine.GameObject go)
    {
        DestroyWnd();
    }
}
