using UnityEngine;

/// <summary>
/// Stamina panel that slides in over the current window through m_Tween (Play(true) opens it,
/// Play(false) closes it). It shows the stamina now and its limit.
/// </summary>
public class RecoverApWnd : GeneralWnd<RecoverApWnd>
{
    public TweenPosition m_Tween;
    public UILabel m_APLabel;
    public GameObject m_CloseBtn;

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = Close;
    }

    void Update()
    {
        m_APLabel.text = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit())
            + "/" + GData.PlayerParams.GetApLimit();
    }

    void Close(GameObject go)
    {
        m_Tween.Play(false);
    }

    /// <summary>Pos is a world position (callers add their offset to a transform's position).</summary>
    public static RecoverApWnd Create(Transform parent, Vector3 Pos)
    {
        Create("RecoverApWnd", "ResGUI/CommonWnd/");
        m_Self.transform.parent = parent;
        m_Self.transform.position = Pos;
        NGUITools.SetActive(m_Self.gameObject, true);
        return m_Self;
    }
}
