using UnityEngine;

/// <summary>
/// Event book window of the quest list; m_MainDataWnd is its detail panel, which the back key
/// hides and shows on its own.
/// </summary>
public class EventBookWnd : MonoBehaviour
{
    public GameObject m_MainDataWnd;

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
