/*
 * Shows a rule popup. Create loads and places the shared instance, fills its three labels, slides
 * it in and hides the main back button. The confirm button runs the reverse animation. A coroutine
 * then deactivates the popup and shows the back button again.
 */
using UnityEngine;
using System.Collections;
public class GuildMoneyTreeRuleObj : GeneralWnd<GuildMoneyTreeRuleObj> {

    public GameObject       m_ConfirmBtn        = null;
    public GameObject       m_Front             = null;
    public TweenPosition    m_FrontTP           = null;
    public UISprite         m_BackBlack         = null;
    public TweenAlpha       m_BackBlackTA       = null;
    public UISprite         m_BackBlack2        = null;
    public TweenAlpha       m_BackBlackTA2      = null;

    public UILabel          m_Title             = null;
    public UILabel          m_MuliTitle         = null;
    public UILabel          m_Content           = null;

	void Start () {
        UIEventListener.Get(m_ConfirmBtn).onClick += OnClickConfirmBtn;
	}

    void OnClickConfirmBtn(GameObject go)
    {
        PlayAnim(false);
    }

    /// <summary>
    /// Tweens not assigned in the prefab are added on first use. Forward slides the front from x
    /// 720 to 0 in 0.3 s, while the two backdrops fade from 0 to 0.5 and from 0.5 to 1 in 0.2 s.
    /// Backward runs the same ranges in reverse.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
        {
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        }
        if (m_BackBlackTA == null)
        {
            m_BackBlackTA = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        }
        if (m_BackBlackTA2 == null)
        {
            m_BackBlackTA2 = m_BackBlack2.gameObject.AddComponent<TweenAlpha>();
        }
        if (bForward)
        {
            m_FrontTP.from = new Vector3(720, 0, 0);
            m_FrontTP.to = new Vector3(0, 0, 0);
            m_FrontTP.duration = 0.3f;
            m_FrontTP.eventReceiver = null;
            m_BackBlackTA.from = 0;
            m_BackBlackTA.to = .5f;
            m_BackBlackTA.duration = 0.2f;
            m_BackBlackTA2.from = .5f;
            m_BackBlackTA2.to = 1;
            m_BackBlackTA2.duration = 0.2f;
        }
        else
        {
            m_FrontTP.from = new Vector3(0, 0, 0);
            m_FrontTP.to = new Vector3(720, 0, 0);
            m_FrontTP.duration = 0.3f;
            m_BackBlackTA.from = 0.5f;
            m_BackBlackTA.to = 0;
            m_BackBlackTA.duration = 0.2f;
            m_BackBlackTA2.from = 1;
            m_BackBlackTA2.to = 0.5f;
            m_BackBlackTA2.duration = 0.2f;
            // The coroutine is started by name, so renaming WaitForCloseWnd breaks closing.
            StartCoroutine("WaitForCloseWnd");

        }
        // Resetting before Play restarts each tween from its start value, even if an earlier run
        // was still going.
        m_FrontTP.Reset();
        m_BackBlackTA.Reset();
        m_BackBlackTA2.Reset();
        m_FrontTP.Play(true);
        m_BackBlackTA.Play(true);
        m_BackBlackTA2.Play(true);
    }

    IEnumerator WaitForCloseWnd()
    {
        // Waits only for the 0.2 s fades, so the window is hidden before the 0.3 s slide finishes.
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
        yield break;
    }

    void CloseWnd()
    {
        gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(true);
    }

    public static GuildMoneyTreeRuleObj Create(Transform Parent, Vector3 Pos, string pTitle = "", string pSecondTitle = "", string pContent = "")
    {
        // Loads the RuleObj prefab into the shared m_Self through the base class. The lines below
        // all act on that instance.
        GuildMoneyTreeRuleObj.Create("RuleObj", "ResGUI/CommonWnd/", false);
        m_Self.transform.parent = Parent;
        m_Self.transform.localPosition = Pos;
        m_Self.gameObject.SetActive(true);
        m_Self.m_Title.text = pTitle;
        m_Self.m_MuliTitle.text = pSecondTitle;
        m_Self.m_Content.text = pContent;
        m_Self.PlayAnim(true);
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        return m_Self;
    }
}
