using UnityEngine;

/// <summary>
/// Daily gift window that the main window opens once the server has given the day's gift.
/// </summary>
public class DailyGiftWnd : MonoBehaviour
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
