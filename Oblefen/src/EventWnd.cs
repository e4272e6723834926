using UnityEngine;

/// <summary>
/// Event window: it holds the activity window (ActivityWnd) as its child. The activity window
/// hides this window when it jumps to another screen, and the back key shows it again.
/// </summary>
public class EventWnd : GeneralWnd<EventWnd>
{
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            if (ActivityWnd.m_Self == null)
            {
                ActivityWnd.Create("ActivityWnd", "ResGUI/EventWnd/");
                ActivityWnd.m_Self.transform.parent = transform;
                ActivityWnd.m_Self.transform.localPosition = Vector3.zero;
                NGUITools.SetActive(ActivityWnd.m_Self.gameObject, true);
            }
            ActivityWnd.m_Self.ObjShow(true);
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
