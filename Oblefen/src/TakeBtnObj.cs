using UnityEngine;

/// <summary>
/// One claim slot of DailyAPWnd: m_BtnB is the greyed-out button art, hidden on wake until the
/// slot is greyed (m_bTake); m_bGet marks a slot already claimed.
/// </summary>
public class TakeBtnObj : MonoBehaviour
{
    public UISprite m_Btn;
    public UISprite m_BtnB;
    public UILabel m_Lable;
    public UILabel m_TakeLable;
    public bool m_bTake;
    public bool m_bGet;

    void Awake()
    {
        m_BtnB.gameObject.SetActive(false);
    }
}
