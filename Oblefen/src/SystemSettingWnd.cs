using UnityEngine;

/// <summary>
/// The sound and display settings: one OnOffBtn switch each for the music, the sound effects, the
/// voices, the battle clouds and the resolution.
/// </summary>
public class SystemSettingWnd : GeneralWnd<SystemSettingWnd>
{
    public GameObject m_CloseBtn;
    public OnOffBtn m_BGMBtn;
    public OnOffBtn m_SEBtn;
    public OnOffBtn m_VoiceBtn;
    public OnOffBtn m_CloudBtn;
    public OnOffBtn m_ResolutionBtn;

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick += Close;
    }

    public static SystemSettingWnd Create(Transform parent, Vector3 localPos)
    {
        Create("SystemSettingWnd", "ResGUI/SystemSettingWnd/");
        m_Self.transform.parent = parent;
        m_Self.transform.localPosition = localPos;
        m_Self.m_BGMBtn.m_Key = OnOffBtn.SET_WHAT.BGMValue;
        m_Self.m_SEBtn.m_Key = OnOffBtn.SET_WHAT.SEValue;
        m_Self.m_VoiceBtn.m_Key = OnOffBtn.SET_WHAT.VoiceValue;
        m_Self.m_CloudBtn.m_Key = OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE;
        m_Self.m_ResolutionBtn.m_Key = OnOffBtn.SET_WHAT.Resoulution_VALUE;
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
