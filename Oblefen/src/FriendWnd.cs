/*
 * Each time the window opens, it creates the tip if there is none, hides it and rebuilds the rows.
 * UpdateFriendList destroys every old row. It then builds the friends in account-id order,
 * followed by the random players who are not already friends. Every row sends its hero click to
 * the tip's SetData. The two lists are static, so their contents outlast the window. Close returns
 * to the main window through MainScreen.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Friend list: the friends the server sent (g_FriendDatas, by account id) and after them the
/// players it offered at random (g_RandomFriends), one InviteFriendObj row each. A click on a row's
/// hero shows it in m_FriendDataTip.
/// </summary>
public class FriendWnd : MonoBehaviour
{
    public enum WndType
    {
        FRIEND_MENU,
    }

    /// <summary>
    /// Keyed by account id, so each player holds one entry and the rows come in ascending id order.
    /// </summary>
    public static SortedList<long, CLIENT_FRIEND_DATA> g_FriendDatas = new SortedList<long, CLIENT_FRIEND_DATA>();
    public static List<CLIENT_FRIEND_DATA> g_RandomFriends = new List<CLIENT_FRIEND_DATA>();

    public UIGrid m_Grid;
    public GameObject m_CloseBtn;
    [HideInInspector]
    public FriendDataTip m_FriendDataTip;
    [HideInInspector]
    public WndType m_WndType = WndType.FRIEND_MENU;

    private List<InviteFriendObj> m_Rows = new List<InviteFriendObj>();

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = Close;
    }

    void Close(GameObject go)
    {
        MainScreen.self.OpenMainWnd();
    }

    public void SetWndType(WndType Type)
    {
        m_WndType = Type;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            if (m_FriendDataTip == null)
                m_FriendDataTip = FriendDataTip.Create(transform, new Vector3(0, 0, -700));
            // A tip left open from an earlier visit is hidden each time the window opens.
            m_FriendDataTip.CloseFriendDataTip(null);
            UpdateFriendList();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateFriendList()
    {
        foreach (InviteFriendObj row in m_Rows)
            DestroyImmediate(row.gameObject);
        m_Rows.Clear();

        foreach (CLIENT_FRIEND_DATA data in g_FriendDatas.Values)
            m_Rows.Add(InviteFriendObj.Create(m_Grid.transform, new Vector3(0, 0, -5), data, null, m_FriendDataTip.SetData));
        foreach (CLIENT_FRIEND_DATA data in g_RandomFriends)
        {
            // A random player who is already a friend is skipped, so no one gets two rows.
            if (!g_FriendDatas.ContainsKey(data.friendDbHeroData.lAccID))
                m_Rows.Add(InviteFriendObj.Create(m_Grid.transform, new Vector3(0, 0, -5), data, null, m_FriendDataTip.SetData));
        }
        m_Grid.Reposition();
    }
}
