using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Event book window of the quest list: it lists the player's event book rows
/// (GData.PlayerParams.m_EventBookDatas) as QuestWnd lists quests; a finished row's button takes
/// its reward with C2M_FinishEventBook. m_MainDataWnd is its detail panel, which the back key
/// hides and shows on its own.
/// </summary>
public class EventBookWnd : MonoBehaviour
{
    public GameObject m_MainDataWnd;
    public UIGrid m_QuestGrid;
    private List<QuestObj> m_QuestObjs = new List<QuestObj>();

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

    public void UpdateData()
    {
        QuestObj.ShowRows(m_QuestGrid, m_QuestObjs, GData.PlayerParams.m_EventBookDatas, QuestObj.FinishType.EVENTBOOK);
    }
}
