using UnityEngine;

/// <summary>
/// The workshop screen. m_WorkShopMenu is the menu open on it, if any.
/// </summary>
public class WorkShopWnd : MonoBehaviour
{
    public WorkShopMenu m_WorkShopMenu;

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }
}
