/*
 * Builds and fills quest rows. ShowRows destroys the rows in the caller's list, then loads one
 * prefab row per quest that has static quest data, parents it under the grid and repositions the
 * grid. SetData writes the labels and shows the finish button only at step 1. A click posts a
 * finish packet of the row's FinishType, carrying only this row's quest ID.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// One quest row of QuestWnd: name, comment and progress; a finished quest or achievement (step 1)
/// shows the finish button, which asks the server for the reward with the request of its list.
/// </summary>
public class QuestObj : MonoBehaviour
{
    public enum FinishType : byte
    {
        QUEST,
        ACHIEVEMENT,
        EVENTBOOK,
    }

    public UILabel m_Name;
    public UILabel m_Comment;
    public UILabel m_Count;
    public GameObject m_FinishBtn;
    public uint m_uQuestID;
    private FinishType m_FinishType;

    void Start()
    {
        // Assigning with = replaces any handler already on the button, so one click sends one
        // request.
        UIEventListener.Get(m_FinishBtn).onClick = FinishQuest;
    }

    /// <summary>Replaces the rows in the grid with one row per quest that has quest data.</summary>
    public static void ShowRows(UIGrid grid, List<QuestObj> rows, IEnumerable<DB_QUEST_DATA> quests, FinishType finishType)
    {
        foreach (QuestObj obj in rows)
            Destroy(obj.gameObject);
        rows.Clear();
        foreach (DB_QUEST_DATA quest in quests)
        {
            _QUESTDATA_ data = _QUESTDATA_.GetData(quest.uQuestID);
            // A quest with no static data gets no row, so there can be fewer rows than quests.
            if (data == null)
                continue;
            QuestObj obj = GData.dataLoadManager.LoadObject("QuestObj", "ResGUI/QuestWnd/").GetComponent<QuestObj>();
            obj.transform.parent = grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.name = quest.uQuestID.ToString();
            NGUITools.SetActive(obj.gameObject, true);
            obj.SetData(data, quest, finishType);
            rows.Add(obj);
        }
        grid.Reposition();
    }

    public void SetData(_QUESTDATA_ data, DB_QUEST_DATA quest, FinishType finishType)
    {
        m_uQuestID = quest.uQuestID;
        m_FinishType = finishType;
        m_Name.text = data.pName;
        m_Comment.text = data.pComment;
        // Step 2 shows string 7643; any other step fills format 7642 with the player's count and
        // the data's target, e.g. 3 and 5.
        m_Count.text = quest.cStep == 2 ? _STRINGDATA_.GetString(7643) : string.Format(_STRINGDATA_.GetString(7642), quest.uFinCnt1, data.uFinCnt1);
        m_FinishBtn.SetActive(quest.cStep == 1);
    }

    void FinishQuest(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn())
            return;
        // QUEST and any value other than ACHIEVEMENT or EVENTBOOK fall through to C2M_FinishQuest.
        if (m_FinishType == FinishType.ACHIEVEMENT)
            NetworkTask.PostPacket(new C2M_FinishAchievement { uQuestIDs = new uint[] { m_uQuestID } });
        else if (m_FinishType == FinishType.EVENTBOOK)
            NetworkTask.PostPacket(new C2M_FinishEventBook { uQuestIDs = new uint[] { m_uQuestID } });
        else
            NetworkTask.PostPacket(new C2M_FinishQuest { uQuestIDs = new uint[] { m_uQuestID } });
    }
}
