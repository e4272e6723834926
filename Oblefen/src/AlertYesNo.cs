using UnityEngine;

/// <summary>
/// Confirmation with a yes and a no button, kept as the shared m_Self like AlertWnd. Each button
/// runs its callback (if any) and closes the window; a null callback only closes it.
/// </summary>
public class AlertYesNo : GeneralWnd<AlertYesNo>
{
    public delegate void OnCallBack();

    public GameObject m_Yes;
    public GameObject m_No;
    public GameObject m_Close;
    public UILabel m_Text;
    public UILabel m_YesLabel;
    public UILabel m_NoLabel;
    public UISprite m_CommentBg;

    public OnCallBack OnYesBack;
    public OnCallBack OnNoBack;

    void Start()
    {
        GData.soundManager.PlaySound("tip_confirm", "ResDATA/SOUND", false);
        UIEventListener.Get(m_Yes).onClick += OnYes;
        UIEventListener.Get(m_No).onClick += OnNo;
        UIEventListener.Get(m_Close).onClick += OnClose;
    }

    /// <summary>
    /// Empty button texts keep the prefab's own. bYesCancel / bNoCancel paint that button black
    /// (a cancel look); bCloseBtn shows the close button for dialogs whose two buttons are both
    /// actions; unless bNoFrameChange the background grows to fit the text.
    /// </summary>
    public static AlertYesNo Create(Transform parentTrans, Vector3 localPos, string pText, OnCallBack tOnYesBack,
        OnCallBack tOnNoBack = null, string pYesText = "", string pNoText = "", bool bYesCancel = false,
        bool bNoCancel = false, bool bCloseBtn = false, bool bNoFrameChange = false)
    {
        Create("AlertYesNo", "ResGUI/CommonWnd/");
        m_Self.transform.parent = parentTrans;
        m_Self.transform.localPosition = localPos;
        m_Self.Init(pText, tOnYesBack, tOnNoBack, pYesText, pNoText, bYesCancel, bNoCancel, bCloseBtn, bNoFrameChange);
        NGUITools.SetActive(m_Self.gameObject, true);
        return m_Self;
    }

    void Init(string pText, OnCallBack tOnYesBack, OnCallBack tOnNoBack, string pYesText, string pNoText,
        bool bYesCancel, bool bNoCancel, bool bCloseBtn, bool bNoFrameChange)
    {
        m_Text.text = pText;
        OnYesBack = tOnYesBack;
        OnNoBack = tOnNoBack;
        if (pYesText != string.Empty)
            m_YesLabel.text = pYesText;
        if (pNoText != string.Empty)
            m_NoLabel.text = pNoText;
        SetBtnSprite(m_Yes, bYesCancel ? "BtnBlack" : "BtnRed");
        SetBtnSprite(m_No, bNoCancel ? "BtnRed" : "BtnBlack");
        m_Close.SetActive(bCloseBtn);
        if (!bNoFrameChange)
            SetBgWH();
    }

    static void SetBtnSprite(GameObject btn, string pSprite)
    {
        UIImageButton component = btn.GetComponent<UIImageButton>();
        if (component == null || component.target == null)
            return;
        component.normalSprite = pSprite;
        component.hoverSprite = pSprite;
        component.pressedSprite = pSprite;
        component.target.spriteName = pSprite;
        component.target.MakePixelPerfect();
    }

    /// <summary>Text over two lines stretches the background by the extra lines, as AlertWnd does.</summary>
    void SetBgWH()
    {
        Vector3 size = m_Text.relativeSize;
        if (size.y <= 2f)
            return;
        Transform bg = m_CommentBg.transform;
        size.x = bg.localScale.x;
        size.y = size.y * m_Text.transform.localScale.y + m_CommentBg.border.y + m_CommentBg.border.w;
        size.z = 1f;
        bg.localScale = size;
    }

    void OnYes(GameObject obj)
    {
        GData.soundManager.PlaySound("click_next", "ResDATA/SOUND", false);
        OnCallBack back = OnYesBack;
        DestroyWnd();
        if (back != null)
            back();
    }

    void OnNo(GameObject obj)
    {
        GData.soundManager.PlaySound("click_next", "ResDATA/SOUND", false);
        OnCallBack back = OnNoBack;
        DestroyWnd();
        if (back != null)
            back();
    }

    void OnClose(GameObject obj)
    {
        DestroyWnd();
    }
}
