using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>
/// The pop-up menu of the main screen (MainScreen.OpenSelectMenu toggles it): main hero, items,
/// mail and settings. Opening it asks the server for the mail and guild counts.
/// </summary>
public class BtnMenuWnd : MonoBehaviour
{
    public GameObject m_MainHeroBtn;
    public GameObject m_ItemBtn;
    public GameObject m_MailBtn;
    public GameObject m_SettingBtn;
    public GameObject m_CloseBtn;

    void Start()
    {
        UIEventListener.Get(m_MainHeroBtn).onClick += GetGuildData;
        UIEventListener.Get(m_ItemBtn).onClick += MainScreen.self.OpenItemMenuWnd;
        UIEventListener.Get(m_MailBtn).onClick += MainScreen.self.OpenMailWnd;
        UIEventListener.Get(m_SettingBtn).onClick += MainScreen.self.OpenSettingList;
        UIEventListener.Get(m_CloseBtn).onClick += MainScreen.self.OpenSelectMenu;
    }

    public void OpenMenu()
    {
        string pReadTime = PlayerPrefs.GetString("GuildIsReadTime");
        NetworkTask.PostPacket(new C2M_GetCountByBtnMenuWnd
        {
            lIsReadTime = pReadTime != string.Empty ? Convert.ToInt64(pReadTime) : 0
        });
    }

    /// <summary>
    /// The main hero window shows the player's guild, which PlayerParams already holds from the
    /// main window data; the window opens on it directly.
    /// </summary>
    public static void GetGuildData(GameObject go)
    {
        MainScreen.self.OpenChangeMainHeroWnd();
    }
}
