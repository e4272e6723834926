using UnityEngine;

/// <summary>
/// Weekly gift window that the main window opens over the main screen.
/// </summary>
public class WeeklyGiftWnd : GeneralWnd<WeeklyGiftWnd>
{
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
