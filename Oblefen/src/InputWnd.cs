using UnityEngine;

/// <summary>
/// Asks for a line of text (a name). OK hands the text to the caller, who closes the window once
/// the text is taken; cancel closes it. Text beyond nMaxLength characters (when above 0) is cut.
/// </summary>
public class InputWnd : MonoBehaviour
{
    public delegate void OnInputBack(string pStr);
    public delegate void OnCancelBack();

    public UILabel m_Title;
    public UILabel m_Info;
    public UILabel m_OKLabel;
    public UIInput m_Input;
    public GameObject m_OK;
    public GameObject m_Cancel;

    OnInputBack m_OnOK;
    OnCancelBack m_OnCancel;
    int m_nMaxLength;

    void Start()
    {
        UIEventListener.Get(m_OK).onClick += OnOK;
        UIEventListener.Get(m_Cancel).onClick += OnCancel;
    }

    public static InputWnd Create(Transform parentTrans, Vector3 localPos, string pTitle, string pInfo, string pOK, OnInputBack onOK, OnCancelBack onCancel = null, int nMaxLength = 0)
    {
        InputWnd wnd = GData.dataLoadManager.LoadObject("InputWnd", "ResGUI/CommonWnd/").GetComponent<InputWnd>();
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        wnd.m_Title.text = pTitle;
        wnd.m_Info.text = pInfo;
        wnd.m_OKLabel.text = pOK;
        wnd.m_OnOK = onOK;
        wnd.m_OnCancel = onCancel;
        wnd.m_nMaxLength = nMaxLength;
        NGUITools.SetActive(wnd.gameObject, true);
        return wnd;
    }

    /// <summary>The same window with the current name already in the field.</summary>
    public static InputWnd Create_Rename(Transform parentTrans, Vector3 localPos, string pTitle, string pOK, string pText, OnInputBack onOK, OnCancelBack onCancel = null, int nMaxLength = 0)
    {
        InputWnd wnd = Create(parentTrans, localPos, pTitle, string.Empty, pOK, onOK, onCancel, nMaxLength);
        wnd.m_Input.text = pText;
        return wnd;
    }

    void OnOK(GameObject go)
    {
        string pStr = m_Input.text;
        if (m_nMaxLength > 0 && pStr.Length > m_nMaxLength)
            pStr = pStr.Substring(0, m_nMaxLength);
        if (m_OnOK != null)
            m_OnOK(pStr);
    }

    void OnCancel(GameObject go)
    {
        if (m_OnCancel != null)
            m_OnCancel();
        Destroy(gameObject);
    }
}
