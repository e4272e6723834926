using System;
using UnityEngine;

/// <summary>
/// The common list button (map areas, quest lists, guild menu): a text, a status mark (new or
/// cleared), a counter badge and an event countdown to m_EDTime.
/// </summary>
public class MenuBtn01 : MonoBehaviour
{
    public enum StatusType
    {
        NONE,
        NEW,
        CLEAR,
    }

    public enum CounterType
    {
        NONE,
        MISTION,
        MAINQUEST,
        SUBQUEST,
        BGTASK,
        GUILD_MEMBER_WND_MENU_BTN,
    }

    public UILabel m_Text;
    public UISprite m_BackGround;
    public UIDragPanelContents m_DragContent;
    public UILabel m_ActiveInfo;
    public UILabel m_Timer;
    public UIButton m_RecommendBtn;
    public GameObject m_NewObj;
    public GameObject m_ClearObj;
    public GameObject m_CounterObj;
    public UILabel m_CounterLabel;

    public uint m_ParaUInt = 0;
    /// <summary>End of the area's event (server DateTime ticks); 0 shows no countdown.</summary>
    public long m_EDTime = 0;
    public StatusType m_StatusType = StatusType.NONE;
    public CounterType m_CounterType = CounterType.NONE;

    void Update()
    {
        if (m_EDTime == 0)
            return;
        long lRemain = m_EDTime - GData.PlayerParams.GetServerTimeTicks();
        if (lRemain <= 0)
        {
            m_EDTime = 0;
            m_Timer.text = string.Empty;
            return;
        }
        TimeSpan span = new TimeSpan(lRemain);
        m_Timer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    public void OpenStatusObj(StatusType type)
    {
        m_StatusType = type;
        m_NewObj.SetActive(type == StatusType.NEW);
        m_ClearObj.SetActive(type == StatusType.CLEAR);
    }

    /// <summary>Shows the count of the given type; the badge and its text stay empty at 0.</summary>
    public void OpenCounterObj(CounterType type)
    {
        m_CounterType = type;
        OpenCounterObj();
    }

    /// <summary>Recounts the type set before.</summary>
    public void OpenCounterObj()
    {
        int nCount = 0;
        switch (m_CounterType)
        {
            case CounterType.MISTION:
                nCount = GData.PlayerParams.GetActivityQuestCompleteCount();
                break;
            case CounterType.MAINQUEST:
                nCount = GData.PlayerParams.GetQuestCompleteCount();
                break;
            case CounterType.GUILD_MEMBER_WND_MENU_BTN:
                nCount = MainScreen.self.m_GuildApplyNum;
                break;
        }
        m_CounterObj.SetActive(nCount > 0);
        m_CounterLabel.text = nCount > 0 ? nCount.ToString() : string.Empty;
    }
}
