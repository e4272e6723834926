using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Data;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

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
    public UIGrid m_QuestGrid;
    private List<QuestObj> m_QuestObjs = new List<QuestObj>();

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
            UpdateData();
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

    /// <summary>
    /// Lists the quests of the window's type: daily and event quests are the activity quests
    /// (80001 up), main quests the player's other quests; achievements are finished with their own request.
    /// </summary>
    public void UpdateData()
    {
        IEnumerable<DB_QUEST_DATA> quests;
        switch (m_WndType)
        {
            case WndType.QUEST_DAY_ACTIVITY:
                quests = GData.PlayerParams.m_QuestData.Values.Where(q => PlayerParams.IsActivityQuest(q.uQuestID));
                break;
            case WndType.MAIN:
                quests = GData.PlayerParams.m_QuestData.Values.Where(q => !PlayerParams.IsActivityQuest(q.uQuestID));
                break;
            case WndType.ACHIEVEMENT:
                quests = GData.PlayerParams.m_AchievementDatas;
                break;
            default:
                quests = Enumerable.Empty<DB_QUEST_DATA>();
                break;
        }

        QuestObj.ShowRows(m_QuestGrid, m_QuestObjs, quests, m_WndType == WndType.ACHIEVEMENT ? QuestObj.FinishType.ACHIEVEMENT : QuestObj.FinishType.QUEST);
    }
}
