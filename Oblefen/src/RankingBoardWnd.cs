/*
 * Handles one board at a time. ObjShow stores the ranking type and the player's own rank text,
 * then shows the top-three page and slides the board in. It also posts C2M_GetRanking for that
 * type. The reply comes back through SetRankingDatas, which keeps the list, and OnShowAllBtn later
 * builds its rows from that same list. PlayAnim(false) slides the board out and destroys it once
 * the 0.3 second slide has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Ranking board: it slides up from where MainScreen places it (y -1000), asks the server for the
/// ranking of its type and shows the top three, or on request every row.
/// </summary>
public class RankingBoardWnd : GeneralWnd<RankingBoardWnd>
{
    public TweenPosition m_Tween;
    public GameObject m_TopThreeWnd;
    public GameObject m_AllRankingWnd;
    public GameObject m_SortRankingWnd;
    public GameObject m_ShowAllBtn;
    public GameObject m_RankingArea;
    public UILabel m_MyRankLabel;
    public TopThreeObj[] m_TopThreeObjs = new TopThreeObj[3];

    /// <summary>
    /// Set by ObjShow; SetRankingDatas drops any reply whose type differs, such as a late answer
    /// for another board.
    /// </summary>
    byte m_Type;
    /// <summary>
    /// Empty until a reply is accepted, so pressing show-all before then builds no rows.
    /// </summary>
    List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    List<RankingObj> m_RankingObjList = new List<RankingObj>();

    void Start()
    {
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
    }

    public void ObjShow(int type, string pString)
    {
        m_Type = (byte)type;
        m_MyRankLabel.text = pString;
        m_SortRankingWnd.SetActive(false);
        OpenTopThreeWnd();
        PlayAnim(true);
        NetworkTask.PostPacket(new C2M_GetRanking { eType = m_Type });
    }

    /// <summary>The server's ranking of this board's type: the first three go to the top three.</summary>
    public void SetRankingDatas(byte eType, List<RANKING_DATA> lRankingDatas)
    {
        if (eType != m_Type)
            return;
        m_RankingDatas = lRankingDatas;
        // Each of the three slots is filled while a row exists and hidden otherwise; with two
        // rows, slots 0 and 1 show and slot 2 is hidden.
        for (int i = 0; i < m_TopThreeObjs.Length; i++)
        {
            if (i < m_RankingDatas.Count)
            {
                RANKING_DATA data = m_RankingDatas[i];
                m_TopThreeObjs[i].SetData(data.uMainHeroID, data.sNameString, data.sLevelString, data.sConditionString, data.sConditionValueString);
                m_TopThreeObjs[i].gameObject.SetActive(true);
            }
            else
            {
                m_TopThreeObjs[i].gameObject.SetActive(false);
            }
        }
    }

    void OnShowAllBtn(GameObject obj)
    {
        // Earlier rows are destroyed first, so pressing the button again rebuilds the list instead
        // of stacking a second copy.
        foreach (RankingObj item in m_RankingObjList)
            Destroy(item.gameObject);
        m_RankingObjList.Clear();
        for (int i = 0; i < m_RankingDatas.Count; i++)
        {
            // Rows stand 105 apart going down, so the third row (i = 2) sits at y -210.
            RankingObj item = RankingObj.Create(m_RankingArea.transform, new Vector3(0, -105 * i, 0), m_RankingDatas[i]);
            item.SetData();
            m_RankingObjList.Add(item);
        }
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALLRANKING_WND);
    }

    public void OpenTopThreeWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }

    public void CloseSortRanking()
    {
        m_SortRankingWnd.SetActive(false);
    }

    /// <summary>Forward slides the board in; backward slides it out and destroys it.</summary>
    public void PlayAnim(bool bForward)
    {
        // Both ends keep the current z so the board stays at its depth while only y moves between
        // -1000 and 0.
        Vector3 hidePos = new Vector3(0, -1000, transform.localPosition.z);
        Vector3 showPos = new Vector3(0, 0, transform.localPosition.z);
        m_Tween.from = bForward ? hidePos : showPos;
        m_Tween.to = bForward ? showPos : hidePos;
        m_Tween.duration = 0.3f;
        // Reset puts the tween back at its start, so a new slide begins from the from position
        // just set.
        m_Tween.Reset();
        m_Tween.Play(true);
        if (!bForward)
            StartCoroutine(WaitForCloseWnd());
    }

    IEnumerator WaitForCloseWnd()
    {
        // Waits as long as the 0.3 second tween so the board is destroyed only after it has slid
        // out.
        yield return new WaitForSeconds(0.3f);
        DestroyWnd();
    }
}
