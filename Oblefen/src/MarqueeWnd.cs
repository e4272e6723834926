using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling news line of the main screen (a child of its prefab). Messages from
/// M2C_MARQUEE_DATA queue up and cross the line one after another.
/// </summary>
public class MarqueeWnd : GeneralWnd<MarqueeWnd>
{
    private const float SPEED = 100f;
    private const float WIDTH = 720f;

    public GameObject m_Bar;
    public UILabel m_Text;

    private Queue<string> m_Messages = new Queue<string>();
    private bool m_bOpen = false;
    private bool m_bPlaying = false;

    void Awake()
    {
        m_Self = this;
    }

    public void OpenWnd()
    {
        m_bOpen = true;
        m_Bar.SetActive(m_bPlaying);
    }

    public void AddMessage(string pMessage)
    {
        m_Messages.Enqueue(pMessage);
    }

    void Update()
    {
        if (!m_bOpen)
            return;
        if (!m_bPlaying)
        {
            if (m_Messages.Count == 0)
                return;
            m_Text.text = m_Messages.Dequeue();
            m_Text.transform.localPosition = new Vector3(WIDTH / 2, 0, 0);
            m_bPlaying = true;
            m_Bar.SetActive(true);
        }
        Transform textTrans = m_Text.transform;
        textTrans.localPosition = textTrans.localPosition - new Vector3(SPEED * Time.deltaTime, 0, 0);
        // Done when the text's right end has left the line's left end.
        if (textTrans.localPosition.x + m_Text.relativeSize.x * textTrans.localScale.x < -WIDTH / 2)
        {
            m_bPlaying = false;
            m_Bar.SetActive(m_Messages.Count > 0);
        }
    }
}
