/*
 * Wires the four buttons of the settings list to handlers that open their window through
 * MainScreen.self, then record in m_BackKeys that this list is the step before that window, so the
 * back key can return to it.
 */
using UnityEngine;

/// <summary>The settings list: announcements, player information, help and the sound settings.</summary>
public class SettingList : MonoBehaviour
{
    public GameObject m_AnnounceBtn;
    public GameObject m_VariousInfoBtn;
    public GameObject m_HelpBtn;
    public GameObject m_SystemSettingBtn;

    void Start()
    {
        UIEventListener.Get(m_AnnounceBtn).onClick += OpenAnnounce;
        UIEventListener.Get(m_VariousInfoBtn).onClick += OpenVariousInfo;
        UIEventListener.Get(m_HelpBtn).onClick += OpenHelp;
        UIEventListener.Get(m_SystemSettingBtn).onClick += OpenSystemSetting;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    void OpenAnnounce(GameObject go)
    {
        ObjShow(false);
        MainScreen.self.OpenAnnounceWnd(false);
        // The back-key entry is added after the window opens, and its first type names this list
        // as the place to go back to.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SYSTEM_SETTING_LIST, BackKeys.BackBtnType.ANNOUNCE_WND);
    }

    /// <summary>
    /// Unlike the other three handlers, this one does not hide the list, so the list stays active
    /// under the info window.
    /// </summary>
    void OpenVariousInfo(GameObject go)
    {
        MainScreen.self.OpenVariousInfoWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SYSTEM_SETTING_LIST, BackKeys.BackBtnType.VARIOUS_INFO_WND);
    }

    void OpenHelp(GameObject go)
    {
        ObjShow(false);
        MainScreen.self.OpenHelpWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SYSTEM_SETTING_LIST, BackKeys.BackBtnType.HELP_WND);
    }

    void OpenSystemSetting(GameObject go)
    {
        ObjShow(false);
        SystemSettingWnd.Create(MainScreen.self.transform, MainScreen.self.m_SettingWndLocPos);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SYSTEM_SETTING_LIST, BackKeys.BackBtnType.SYSTEM_SETTING_WND);
    }
}
