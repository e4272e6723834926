using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>The opening scroll of the hero detail (skills or voices, m_bChange) with the walking hero; its open state is kept in the player prefs.</summary>
public class HeroDetailScrollWnd : MonoBehaviour
{
    public HeroDetailHeroWalk m_HeroWalk;
    public GameObject m_Scroll;
    public GameObject m_ScrollBtn;

    public bool m_bChange;
    public bool m_bOpen;

    void Start()
    {
        UIEventListener.Get(m_ScrollBtn).onClick += ClickScroll;
    }

    /// <summary>Shows or hides the scroll at once.</summary>
    public void SetOpenScroll(bool bOpen)
    {
        m_bOpen = bOpen;
        m_Scroll.SetActive(bOpen);
    }

    /// <summary>Opens or closes the scroll and remembers the choice for the next detail window.</summary>
    public void OpenScroll(bool bOpen)
    {
        SetOpenScroll(bOpen);
        PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_HERO_DETAIL_SCROLL, bOpen ? 1 : 0);
    }

    private void ClickScroll(GameObject go)
    {
        OpenScroll(!m_bOpen);
    }
}
