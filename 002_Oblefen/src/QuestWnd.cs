using UnityEngine;

/// <summary>
/// Quest window of the quest list. One instance serves every quest category; SetWndType picks
/// the category before it is shown.
/// </summary>
public class QuestWnd : MonoBehaviour
{
    public enum WndType : byte
    {
        QUEST_DAY_ACTIVITY, //每日 + 活動任務
        MAIN, //主線任務
        SUB, //支線任務
        ACHIEVEMENT, //成就
        BK_EVENT, //背景事蹟
    }

    public TweenPosition m_QuestTipTween;
    public WndType m_WndType;

    public void SetWndType(WndType Type)
    {
        m_WndType = Type;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the quest tip in (bPlay true) or out (false) over fDuration seconds.
    /// </summary>
    public void SetQuestTipPlay(bool bPlay, float fDuration)
    {
        m_QuestTipTween.duration = fDuration;
        m_QuestTipTween.Play(bPlay);
    }
}
