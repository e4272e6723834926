using UnityEngine;

/// <summary>Sound settings: background music and sound effects on or off (OnOffBtn children).</summary>
public class SystemSettingWnd : GeneralWnd<SystemSettingWnd>
{
    public GameObject m_CloseBtn;

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick += Close;
    }

    public static SystemSettingWnd Create(Transform parent, Vector3 localPos)
    {
        Create("SystemSettingWnd", "ResGUI/SystemSettingWnd/");
        m_Self.transform.parent = parent;
        m_Self.transform.localPosition = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);
        return m_Self;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    void Close(GameObject go)
    {
        ObjShow(false);
    }
}
