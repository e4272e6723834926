/*
 * Drives the in-battle pause menu. ObjShow activates the object, sets the title and background,
 * builds three buttons once through Init, and slides every transform in m_Ani in with
 * MainScreen.ShowMenu. Each button slides the same list out and then runs a callback: the first
 * opens a settings window created on first use, the second opens a help object loaded on first
 * use, and the third asks for confirmation before QuitBattle sends a quit packet and closes the
 * battle. Showing the menu and both slide-outs all animate m_Ani, so it must hold the same
 * transforms each time. SetTitle fills the wave and area labels, except in PvE and
 * point-collection battles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class BattleMenu : MonoBehaviour
{
    public SystemSettingWnd m_SystemSettingWnd = null;
    public UIDraggablePanel m_DragPanel;
    public UIGrid m_DragPanelGrid;    
    /// <summary>
    /// Transforms animated by ShowMenu. The list starts with the entries assigned in the inspector,
    /// and Init appends the three generated buttons to it.
    /// </summary>
    public List<Transform> m_Ani = new List<Transform>();
    public GameObject m_Help;

    public UILabel m_AreaCh;
    public UILabel m_AreaName;
    public UILabel m_WaveNum;
    public UISprite m_BattleWaveSprite;

    /// <summary>
    /// Set once Init has built the buttons, so showing the menu again neither adds duplicate
    /// buttons nor removes m_Ani[0] a second time.
    /// </summary>
    private bool m_bInit = false;
    private bool m_bShow = false;
    
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;

        if (bShow)
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }

            MainScreen.self.ChangeTitleAndBg(504, "mainscreen_title_red", "mainscreen_bg", "ui01");
 
            if (MainScreen.self.m_BattleWnd != null)
            {
                if (MainScreen.self.m_BattleWnd.m_PvEBattle ||
                    MainScreen.self.m_BattleWnd.m_PointCollectionBattle ||
                    MainScreen.self.m_BattleWnd.m_GuildBattle)
                {
                    // This can only happen before the first Init, so at most one entry is ever
                    // removed. If the first show happens outside these battle types, the entry
                    // stays for good.
                    if (!m_bInit)
                    {
                        m_Ani[0].gameObject.SetActive(false);
                        m_Ani.RemoveAt(0);
                    }
                }
            }

            // Every entry is reset to the origin so each slide-in starts from the same place, even
            // after an earlier slide-out moved them.
            foreach (var p in m_Ani)
            {
                p.localPosition = Vector3.zero;
            }

            // Init has to run before ShowMenu so the newly added buttons are already in m_Ani and
            // slide in with the rest.
            Init();
            // Repeat builds one offset per entry, so the offset array length always matches
            // m_Ani.Count.
            MainScreen.self.ShowMenu(gameObject, m_Ani.ToArray(), Enumerable.Repeat(new Vector3(700, 0, 0), m_Ani.Count).ToArray(), true, false, null, null);
        }
        else
        {
            if (gameObject.activeSelf == false)
            {
            }
            else
            {

                gameObject.SetActive(false);
            }
        }
    }
   
    void Init()
    {
        if (m_bInit == false)
        {
            // Paired by index: textKeys[i] labels the button and actions[i] handles its click, so
            // both arrays need the same length and order.
            uint[] textKeys = { 5510, 5515, 5516 };
            UIEventListener.VoidDelegate[] actions = { OpenCWnd01, OpenCWnd02, OpenCWnd03 };            

            for(int i = 0; i < textKeys.Length; ++i)
            {
                UIImageButton uiImgBtn = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<UIImageButton>();
                uiImgBtn.gameObject.SetActive(true);
                uiImgBtn.transform.parent = m_DragPanelGrid.transform;
                uiImgBtn.transform.localPosition = Vector3.zero;
                uiImgBtn.GetComponentInChildren<MenuBtn01>().m_Text.text = _STRINGDATA_.GetString(textKeys[i]);
                uiImgBtn.GetComponent<UIDragPanelContents>().draggablePanel = m_DragPanel;
                UIEventListener.Get(uiImgBtn.gameObject).onClick += actions[i];
                m_Ani.Add(uiImgBtn.transform);
            }

            m_DragPanelGrid.SetStartValue(true);
            m_bInit = true;
        }

        // This runs on every show, so the wave sprite follows the country check each time.
        if(GData.CheckCountry_CH())
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave_CN", "ui04", true);
        }
        else
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave", "ui04", true);
        }
        m_DragPanelGrid.Reposition();
    }

    public void OpenCWnd01(GameObject go)
    {
        // Slides all entries by -700 on x and opens the settings window through the completion
        // callback.
        MainScreen.self.ShowMenu(gameObject, m_Ani.ToArray(), Enumerable.Repeat(new Vector3(-700, 0, 0), m_Ani.Count).ToArray(), false, false, OpenSystemSettingWnd);
    }

    public void OpenCWnd02(GameObject go)
    {
        // Same slide-out as the settings button but with a -1000 offset, then opens help.
        MainScreen.self.ShowMenu(gameObject, m_Ani.ToArray(), Enumerable.Repeat(new Vector3(-1000, 0, 0), m_Ani.Count).ToArray(), false, false, OpenHelpWnd);
    }

    public void OpenCWnd03(GameObject go)
    {
        // QuitBattle runs only when the player confirms the prompt.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5518), QuitBattle);
    }

    public void OpenCWnd04(GameObject go)
    {
        ObjShow(false);
    }

    void OpenSystemSettingWnd(object[] NoUse)
    {
        // The back-key entry is registered before the window shows, so the back button can close
        // it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BATTLE_MENU, BackKeys.BackBtnType.SYSTEM_SETTING_WND);

        // The window is created once under this menu and reused on later opens.
        if (m_SystemSettingWnd == null)
        {
            m_SystemSettingWnd = SystemSettingWnd.Create(transform, new Vector3(0, 0, -200));
        }

        m_SystemSettingWnd.ObjShow(true);
    }

    void OpenHelpWnd(object[] NoUse)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BATTLE_MENU, BackKeys.BackBtnType.BATTLE_HELP);

        // Loaded once and parented to this menu, with z pushed to -100 while x and y keep their
        // loaded values.
        if (m_Help == null)
        {
            m_Help = GData.dataLoadManager.LoadObject("BattleHelp", "ResGUI/BattleWnd/");
            m_Help.transform.parent = transform;
            m_Help.transform.localPosition = new Vector3(m_Help.transform.localPosition.x, m_Help.transform.localPosition.y, -100);
        }

        m_Help.SetActive(true);
    }

    public void SetTitle(uint uXID, string pWave, bool bIsGuildBattle)
    {
        // PvE and point-collection battles leave the labels unchanged. Guild battles still set the
        // wave and map name.
        if (MainScreen.self.m_BattleWnd != null)
        {
            if (MainScreen.self.m_BattleWnd.m_PvEBattle || MainScreen.self.m_BattleWnd.m_PointCollectionBattle)
            {
                return;
            }
        }

        m_WaveNum.text = pWave;
        m_AreaName.text = _GAMEDATA_<uint, _MAPDATA_>.GetData(uXID).pName;

        if(!bIsGuildBattle)
        {
            // The area id is the map id divided by 100 with integer division, e.g. map 1203 gives
            // area 12.
            string areaName = _GAMEDATA_<uint, _AREADATA_>.GetData(uXID / 100).pName;
            // A name starting with "[" loses its first 8 characters. Any other name is shown
            // whole.
            m_AreaCh.text = areaName.Substring(0, 1) == "[" ? areaName.Remove(0, 8) : areaName;
        }
    }

    void QuitBattle()
    {
        C2M_QuitBattle quitPacket = new C2M_QuitBattle();

        // bType 1 marks a point-collection battle and 0 marks every other kind.
        if (MainScreen.self.m_BattleWnd.m_PointCollectionBattle == true)
        {
            quitPacket.bType = 1;
        }
        else
        {
            quitPacket.bType = 0;
        }

        // The packet is posted before the local battle is closed.
        NetworkTask.PostPacket(quitPacket);

        MainScreen.self.m_BattleWnd.CloseBattle(true);
    }
}
