/*
 * Slides m_Main between vShow and vHide with a TweenPosition and reports the end through a
 * one-shot callback. A call made while a slide is running is dropped. Hiding deactivates the
 * GameObject once the slide ends.
 */
using UnityEngine;

public class MailShow : MonoBehaviour 
{
    public TweenPosition m_TweenP;
    public GameObject m_Main;
    public bool m_bShow;
    private bool m_bShowHide = false;
    static public Vector3 vShow = new Vector3(0, 0, -100);
    static public Vector3 vHide = new Vector3(1024, 0, -100);
    public const float SHOW_HIDE_TIME = 0.3f;

    public delegate void MailShowBack(bool bShow);

    private MailShowBack m_MailShowBack;
    void Awake()
    {
        // A tween created here calls TweenBack on this object when it finishes, and that call is
        // what clears the busy flag.
        if (m_TweenP == null)
        {
            m_TweenP = m_Main.AddComponent<TweenPosition>();
            m_TweenP.enabled = false;
            m_TweenP.eventReceiver = this.gameObject;
            m_TweenP.callWhenFinished = "TweenBack";
            m_TweenP.duration = SHOW_HIDE_TIME;
            m_TweenP.method = UITweener.Method.EaseInOut;
            m_TweenP.delay = 0.0f;
            m_TweenP.style = UITweener.Style.Once;
        }
    }
	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void MailShowHide(bool bShow, MailShowBack t_MailShowBack)
    {
        if(m_bShowHide)
            return;
        m_bShowHide = true;
        m_TweenP.enabled = false;
        m_bShow = bShow;
        m_MailShowBack = t_MailShowBack;
        m_TweenP.from = m_Main.transform.localPosition;
        if (bShow)
        {
            // Showing activates the object before the tween, so it is visible while it slides in.
            gameObject.SetActive(true);
            m_TweenP.to = vShow;
        }
        else
        {
            m_TweenP.to = vHide;
        }
        // When m_Main already sits at the target, TweenBack runs at once, so the callback fires
        // and the flag clears without playing the tween.
        if(m_TweenP.from == m_TweenP.to)
        {
            TweenBack();
        }
        else
        {
            m_TweenP.Reset();
            m_TweenP.enabled = true;
            m_TweenP.Play(true);
        }
    }

    void TweenBack()
    {
        m_bShowHide = false;
        if (m_bShow)
        {
        }
        else
        {
            gameObject.SetActive(false);
        }
        if (m_MailShowBack != null)
        {
            m_MailShowBack(m_bShow);
            m_MailShowBack = null;
        }
    }
}
