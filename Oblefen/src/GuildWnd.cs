/*
 * Builds and runs the guild main window: a draggable column of menu buttons, the guild name and
 * level, a rename marker and a commission button. Init creates the buttons once and wires each one
 * to a click handler. It then refreshes the labels and calls OpenWnd, which lays out the grid,
 * closes sub-windows and slides the buttons in through MainScreen.ShowMenu. A menu click slides
 * the buttons back out through ShowMenu and passes a second method as the callback. That method
 * closes any open sub-window, loads the new one from ResGUI/GuildWnd/ and hides the commission
 * button. Money tree and workshop clicks only post a request packet; their windows open through
 * the public OpenMoneyTree and OpenGuildWorkShopWnd.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildWnd : GeneralWnd<GuildWnd>
{
    /// <summary>
    /// Buttons created by Init, in menu order; OpenWnd and every open method pass their transforms
    /// to ShowMenu with one offset per button.
    /// </summary>
    public List<UIImageButton> m_DragMenuBtns = new List<UIImageButton>();

    /// <summary>
    /// Sub-window references. CloseWnd destroys the member, money tree, workshop and mission
    /// windows but not the message window, which is parented under MainScreen.
    /// </summary>
    public GuildMemberWnd m_GuildMemberWnd;
    public GuildMessageWnd m_GuildMessageWnd;
    public GuildMoneyTreeWnd m_GuildMoneyTreeWnd;
    public GuildWorkShopWnd m_GuildWorkShopWnd;
    public GuildMissionWnd m_GuildMissionWnd;

    public UIDraggablePanel m_DragPanel;
    public UIGrid m_DragPanelGrid;

    public UILabel m_GuildName;
    public UILabel m_GuildLevel;

    public UISprite m_SpriteArrow;

    public MenuBtn01 m_GuildMemberBtn;
    public MenuBtn01 m_GuildMsgBtn;

    public GameObject m_Rename;

    public GameObject m_GetMoneyBtn;

    /// <summary>
    /// Set once Init has built the menu buttons; while it is false, OpenWnd blanks the labels and
    /// returns early.
    /// </summary>
    bool m_bInit = false;

    public InputWnd m_InputRenameWnd;

    /// <summary>
    /// Builds the menu only on the first call; later calls go straight to rebinding the commission
    /// button, refreshing the labels and reopening the menu.
    /// </summary>
    public void Init()
    {
        if (!m_bInit)
        {
            // MenuNames and MenuFunc are parallel lists: the string id at index i labels the
            // button whose click runs the handler at the same index, so entries must be added in
            // pairs.
            List<uint> MenuNames = new List<uint>();
            List<UIEventListener.VoidDelegate> MenuFunc = new List<UIEventListener.VoidDelegate>();

            MenuNames.Add(5401);
            MenuFunc.Add(OpenGuildMemberWnd);

            MenuNames.Add(5402);
            MenuFunc.Add(OpenGuildMessageWnd);

            MenuNames.Add(5404);
            MenuFunc.Add(ClickMoneyTreeWnd);

            MenuNames.Add(5406);
            MenuFunc.Add(ClickGuildWorkShopWnd);

            // The mission entry is added only when the server switch flag is on, giving four
            // buttons without it and five with it.
            if (GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SSF_GUILD_MISSION))
            {
                MenuNames.Add(2401);
                MenuFunc.Add(OpenGuildMissionWnd);
            }

            for (int i = 0; i < MenuNames.Count(); i++)
            {
                // Each button is a fresh MenuBtn01 prefab reparented into the grid at the origin;
                // the grid places them later, when OpenWnd calls Reposition.
                UIImageButton btn = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<UIImageButton>();
                btn.gameObject.SetActive(true);
                btn.transform.parent = m_DragPanelGrid.transform;
                btn.transform.localPosition = Vector3.zero;
                btn.GetComponentInChildren<MenuBtn01>().m_Text.text = TELRELIN.GameData._STRINGDATA_.GetString(MenuNames[i]);
                btn.GetComponent<UIDragPanelContents>().draggablePanel = m_DragPanel;

                // Ids 5401 and 5402 pick out the member and message buttons so they can be kept
                // for later badge updates.
                if (MenuNames[i] == 5401)
                {
                    MenuBtn01 menubtn = btn.GetComponent<MenuBtn01>();
                    menubtn.OpenCounterObj(MenuBtn01.CounterType.GUILD_MEMBER_WND_MENU_BTN);
                    m_GuildMemberBtn = menubtn;
                }

                if (MenuNames[i] == 5402)
                {
                    MenuBtn01 menubtn = btn.GetComponent<MenuBtn01>();
                    // The message button shows the NEW status while MainScreen counts any unread
                    // guild messages: a count of 3 gives NEW and 0 gives NONE.
                    if (MainScreen.self.m_NoReadGuildMsgCount > 0)
                        menubtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
                    else
                        menubtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
                    m_GuildMsgBtn = menubtn;
                }

                UIEventListener.Get(btn.gameObject).onClick += MenuFunc[i];
                m_DragMenuBtns.Add(btn);
            }

            m_DragPanelGrid.SetStartValue(true);

            m_bInit = true;
        }

        // This sits outside the m_bInit guard, so OnGetMoney is removed before it is added again,
        // leaving one commission packet per click however often Init is called.
        UIEventListener.Get(m_GetMoneyBtn).onClick -= OnGetMoney;
        UIEventListener.Get(m_GetMoneyBtn).onClick += OnGetMoney;

        {
            // The labels are refreshed on every Init, not just the first, so a later call picks up
            // a changed guild name or level.
            m_GuildName.text = GData.PlayerParams.m_GuildInfo.pName;
            m_GuildLevel.text = GData.PlayerParams.m_GuildInfo.cLevel.ToString();

            // The rename marker shows only for the guild leader and only while bit 0 of the guild
            // flag is set: a leader with flag 3 sees it, and flag 2 hides it.
            m_Rename.SetActive(GData.PlayerParams.m_GuildInfo.bLeader && (GData.PlayerParams.m_GuildInfo.flag & 1u) != 0); 
        }

        OpenWnd();
    }

    /// <summary>
    /// Destroys any input window left open before creating a new one, so at most one rename prompt
    /// exists; its confirm callback is RenameComfirm.
    /// </summary>
    protected void OnRename()
    {
        if (m_InputRenameWnd != null)
        {
            Destroy(m_InputRenameWnd.gameObject);
        }

        m_InputRenameWnd = InputWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1510), TELRELIN.GameData._STRINGDATA_.GetString(8011), TELRELIN.GameData._STRINGDATA_.GetString(5481),
            TELRELIN.GameData._STRINGDATA_.GetString(5482), RenameComfirm, null, 8);
    }

    /// <summary>
    /// An SQL filter word raises one alert, and an empty, filtered or reserved name raises another;
    /// only a name that passes both checks is sent to the server as a rename packet.
    /// </summary>
    protected void RenameComfirm(string new_name)
    {
        if (TELRELIN.Utility.IsSQLFilterWord(new_name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(52), null, false);
            return;
        }

        if (new_name == string.Empty
            || TELRELIN.GameData._GAMEDATA_.IsFilterWord(new_name)
            || TELRELIN.GameData._GAMEDATA_.IsReservedWord(new_name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), TELRELIN.GameData._STRINGDATA_.GetString(5605), null, false);
            return;
        }
	
		C2M_RenameGuild updatePacket = new C2M_RenameGuild();
		updatePacket.name = new_name;
		NetworkTask.PostPacket(updatePacket);
    }

    /// <summary>
    /// Runs every frame while the rename marker is shown and makes its sprite pulse.
    /// </summary>
    protected void Update()
    {
        if (m_Rename.activeSelf == true)
        {
            UISprite desSprite = m_Rename.GetComponentInChildren<UISprite>();
            // MakePixelPerfect first resets the sprite to its native size; without it, the scale
            // would be multiplied again each frame and shrink away.
            desSprite.MakePixelPerfect();
            // The factor runs from 0.90 to 1.00: a sine of 1 gives 0.95 + 0.05 = 1.00 and a sine
            // of -1 gives 0.90, with one cycle about every 1.26 seconds (2π / 5).
            desSprite.transform.localScale = desSprite.transform.localScale * (0.95f + Mathf.Sin(Time.time * 5) * 0.05f);
        }
    }

    /// <summary>
    /// Refreshes only the name and level labels; the menu and the rename marker are left as they
    /// are.
    /// </summary>
    public void UpdateData()
    {
        {
            m_GuildName.text = GData.PlayerParams.m_GuildInfo.pName;
            m_GuildLevel.text = GData.PlayerParams.m_GuildInfo.cLevel.ToString();
        }
    }

    /// <summary>
    /// Returns the window to its main menu state: lays out the grid, destroys any sub-window, shows
    /// the commission button again and slides each button in with a +700 x offset and no callback.
    /// </summary>
    void OpenWnd()
    {
        if (!m_bInit)
        {
            m_GuildName.text = string.Empty;
            m_GuildLevel.text = string.Empty;

            return;
        }

        m_DragPanelGrid.Reposition();

        CloseWnd(true);

        m_GetMoneyBtn.SetActive(true);

        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            true, false, null, null);
    }

    /// <summary>
    /// Uses DestroyImmediate, so a sub-window loaded right after this call does not coexist with
    /// the old one; the arrow sprite is hidden whatever value bArrowShow has.
    /// </summary>
    public void CloseWnd(bool bArrowShow)
    {
        if (m_GuildMemberWnd != null)
            DestroyImmediate(m_GuildMemberWnd.gameObject);

        if (m_GuildMoneyTreeWnd != null)
            DestroyImmediate(m_GuildMoneyTreeWnd.gameObject);

        if (m_GuildWorkShopWnd != null)
            DestroyImmediate(m_GuildWorkShopWnd.gameObject);

        if (m_GuildMissionWnd != null)
            DestroyImmediate(m_GuildMissionWnd.gameObject);

        m_SpriteArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides the menu buttons out with a -700 x offset each; the member window itself is built in
    /// OpenGuildMemberWnd1, which is handed to ShowMenu as its callback.
    /// </summary>
    void OpenGuildMemberWnd(GameObject obj)
    {
        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            false, false,
            OpenGuildMemberWnd1, null);
    }

    /// <summary>
    /// Loads the member window as a child of this window, gives it a back reference to this window
    /// and registers it with the back-key stack under GUILD_WND.
    /// </summary>
    void OpenGuildMemberWnd1(object[] objs)
    {
        CloseWnd(false);
        m_GuildMemberWnd = GData.dataLoadManager.LoadObject("GuildMemberWnd", "ResGUI/GuildWnd/").GetComponent<GuildMemberWnd>();
        m_GuildMemberWnd.transform.parent = transform;
        m_GuildMemberWnd.transform.localPosition = new Vector3(0f, 0f, -50);
        NGUITools.SetActive(m_GuildMemberWnd.gameObject, true);
        m_GuildMemberWnd.m_GuildWnd = this;
        m_GuildMemberWnd.ObjShow(true);

        m_GetMoneyBtn.SetActive(false);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MEMBER_WND);
    }

    void OpenGuildMessageWnd(GameObject obj)
    {
        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            false, false,
            OpenGuildMessageWnd1, null);
    }

    /// <summary>
    /// Unlike the other sub-windows, the message window is parented to MainScreen at world z -1450
    /// and is not registered with the back-key stack.
    /// </summary>
    void OpenGuildMessageWnd1(object[] objs)
    {
        CloseWnd(false);
        m_GuildMessageWnd = GData.dataLoadManager.LoadObject("GuildMessageWnd", "ResGUI/GuildWnd/").GetComponent<GuildMessageWnd>();
        m_GuildMessageWnd.transform.parent = MainScreen.self.transform;
        m_GuildMessageWnd.transform.position = new Vector3(0, 0, -1450);

        NGUITools.SetActive(m_GuildMessageWnd.gameObject, true);
        m_GuildMessageWnd.ObjShow(true);

        m_GetMoneyBtn.SetActive(false);
    }

    /// <summary>
    /// Only asks the server to enable the money tree; the window opens when OpenMoneyTree is
    /// called, not here.
    /// </summary>
    void ClickMoneyTreeWnd(GameObject obj)
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_EnablePlayMoneyTree());
    }

    public void OpenMoneyTree()
    {
        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            false, false,
            OpenMoneyTree1, null);
    }

    /// <summary>
    /// Shows a new-hand guide first if the money-tree tutorial flag is not yet set, then opens the
    /// window the same way as the other sub-windows.
    /// </summary>
    void OpenMoneyTree1(object[] objs)
    {
        if (!GData.PlayerParams.CheckNewHandFlag(TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData.NEW_HAND_FLAG.NHF_TEACHER_GUILD_MONEY_TREE_OPEN))
        {
            NewHandWnd.ShowNewHand(19, null);
        }

        CloseWnd(false);
        m_GuildMoneyTreeWnd = GData.dataLoadManager.LoadObject("GuildMoneyTreeWnd", "ResGUI/GuildWnd/").GetComponent<GuildMoneyTreeWnd>();
        m_GuildMoneyTreeWnd.transform.parent = transform;
        m_GuildMoneyTreeWnd.transform.localPosition = new Vector3(0f, 0f, -50);
        NGUITools.SetActive(m_GuildMoneyTreeWnd.gameObject, true);
        m_GuildMoneyTreeWnd.ObjShow(true);

        m_GetMoneyBtn.SetActive(false);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MONEY_TREE_WND);
    }

    /// <summary>
    /// Requests the guild tech data with result set to 1; the workshop window opens through
    /// OpenGuildWorkShopWnd, not from this click.
    /// </summary>
    void ClickGuildWorkShopWnd(GameObject go)
    {
        C2M_GetGuildTechDBData packet = new C2M_GetGuildTechDBData();
        packet.result = 1;
        NetworkTask.PostPacket(packet);
    }

    public void OpenGuildWorkShopWnd()
    {
        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            false, false,
            OpenGuildWorkShopWnd1, null);
    }

    void OpenGuildWorkShopWnd1(object[] objs)
    {
        CloseWnd(false);
        m_GuildWorkShopWnd = GData.dataLoadManager.LoadObject("GuildWorkShopWnd", "ResGUI/GuildWnd/").GetComponent<GuildWorkShopWnd>();
        m_GuildWorkShopWnd.transform.parent = transform;
        m_GuildWorkShopWnd.transform.localPosition = new Vector3(0f, 0f, -50);
        NGUITools.SetActive(m_GuildWorkShopWnd.gameObject, true);
        m_GuildWorkShopWnd.ObjShow(true);

        m_GetMoneyBtn.SetActive(false);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_WORKSHOP_WND);
    }

    /// <summary>
    /// Requires guild level 5: at level 4 an alert with its text formatted with 5 is shown and the
    /// method returns, while level 5 or higher slides the menu out and opens the mission window.
    /// </summary>
    void OpenGuildMissionWnd(GameObject obj)
    {
        if (GData.PlayerParams.m_GuildInfo.cLevel < 5)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2428), 5), null, false);

            return;
        }

        MainScreen.self.ShowMenu(gameObject,
            m_DragMenuBtns.ConvertAll(p => p.transform).ToArray(),
            Enumerable.Repeat(new Vector3(-700f, 0f, 0f), m_DragMenuBtns.Count()).ToArray(),
            false, false,
            OpenGuildMissionWnd1, null);
    }

    void OpenGuildMissionWnd1(object[] objs)
    {
        CloseWnd(false);
        m_GuildMissionWnd = GData.dataLoadManager.LoadObject("GuildMissionWnd", "ResGUI/GuildWnd/").GetComponent<GuildMissionWnd>();
        m_GuildMissionWnd.transform.parent = transform;
        m_GuildMissionWnd.transform.localPosition = new Vector3(0f, 0f, -50);
        m_GuildMissionWnd.ObjShow(true);

        m_GetMoneyBtn.SetActive(false);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MISSION_WND);
    }

    /// <summary>
    /// Showing sets the main screen title and background and then reruns OpenWnd; hiding only
    /// deactivates this object.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            MainScreen.self.ChangeTitleAndBg(5257, "mainscreen_title_green", string.Empty, string.Empty);

            OpenWnd();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获取公会奖励
    /// </summary>
    void OnGetMoney(GameObject obj)
    {
        // Posts an empty commission request. The button that triggers it is visible only in the
        // main menu state, since opening any sub-window here hides it.
        NetworkTask.PostPacket(new C2M_GetGuildCommission());
    }
}
