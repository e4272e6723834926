/*
 * Lists friends as rows that can be invited into a battle, and reorders those rows. Showing the
 * window through ObjShow runs Init, whose body runs once, and then UpdateData, which rebuilds one
 * InviteFriendObj row per entry of the static g_FriendDatas and reapplies the sort index kept in
 * PlayerPrefs. Each sort renames every row's GameObject to a number string and repositions the
 * grid, which orders its children by name. Pressing a row's invite button opens PartyWnd for that
 * friend and destroys this window, while the return button backs out one layer at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Text.RegularExpressions;
public class InviteFriendBattleWnd : GeneralWnd<InviteFriendBattleWnd>
{
    //最近重新整理時間戳記
    public static long g_stamp = 0;
    public FriendDataTip m_FriendDataTip;
    public RecoverApWnd m_RecoverApWnd;
    public UIGrid m_Grid;
    public UILabel m_LabelTip;
    public GameObject m_ReturnBtn;
    public UISprite m_BackPic;

    private bool m_bInit;
    private Byte m_cSortNum = 0;

    public uint m_MapID;
    public Dictionary<long, InviteFriendObj> m_FriendObjList = new Dictionary<long, InviteFriendObj>();

    /// <summary>
    /// Shared friend data; UpdateFriendList makes one row per key, in key order.
    /// </summary>
    public static SortedList<long, CLIENT_FRIEND_DATA> g_FriendDatas = new SortedList<long, CLIENT_FRIEND_DATA>();
    /// <summary>
    /// Empty until Init fills it, so ClickLabelTip(byte) needs Init to have run.
    /// </summary>
    private UIEventListener.VoidDelegate[] m_SortDelegate = new UIEventListener.VoidDelegate[0];
    /// <summary>
    /// Sort label string ids, paired by index with the delegates Init puts in m_SortDelegate.
    /// </summary>
    private uint[] m_SortDelegateTipID = { 1116, 1123, 1165, 1166,1167, 1168 };
    public GameObject[] m_SortObj = new GameObject[6];
    public GameObject m_SortFriendBtnListObj = null;
    public GameObject m_BlackBtn;
    void Start()
    {
        UIEventListener.Get(m_ReturnBtn).onClick = ReturnBtn;
        UIEventListener.Get(m_LabelTip.gameObject).onClick = ClickLabelTip;
        // UIDragPanelContents lets a drag that starts on a sort button still scroll the panel.
        foreach(GameObject go in m_SortObj)
        {
            go.AddComponent<UIDragPanelContents>();
            UIEventListener.Get(go).onClick += OnSortObj;
        }
        UIEventListener.Get(m_BlackBtn.gameObject).onClick = OnCloseSortList;

        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01");
        }
        else if (GData.CheckCountry_TI())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01");
        }
        else
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic", "ui_common01");
        }
    }

    private void Init()
    {
        // Runs its body once, though ObjShow calls Init on every show.
        if (!m_bInit)
        {
            m_FriendDataTip = FriendDataTip.Create(transform, new Vector3(0, 0, -700));
            m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.PLAYER;
            m_bInit = true;

            // Restores the saved sort index; ClickLabelTip(byte) resets it to 0 if it is out of
            // range.
            m_cSortNum = (Byte)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_FRIEND_SELECT_SORT, 0);

            // Array order is the sort index: 0 level, 1 rank, 2 life, 3 attack, 4 defence, 5
            // attribute.
            m_SortDelegate = new UIEventListener.VoidDelegate[]
            {
                SortByLevel,
                SortByRank,
                SortByLife,
                SortByAttack,
                SortByDefence,
                SortByAttrib,
            };
            m_Grid.SetStartValue(true);
            // With sorted set, the grid orders rows by GameObject name, which the SortBy methods
            // rewrite.
            m_Grid.sorted = true;
        }
    }
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

			MainScreen.self.ChangeTitleAndBg(5229, "mainscreen_title_red", "mainscreen_bg","ui01");

            GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM");
            Init();
            UpdateData();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    public void ReturnBtn(GameObject Obj)
    {
        // Backs out one layer per press: the AP recovery window if its tween rests at its end
        // position, then an open friend tip, and only then this window for the map.
        if (m_RecoverApWnd != null &&
            m_RecoverApWnd.m_Tween.transform.localPosition == m_RecoverApWnd.m_Tween.to)
        {
            m_RecoverApWnd.m_Tween.Play(false);
        }
        else if (m_FriendDataTip.gameObject.activeInHierarchy)
        {
            m_FriendDataTip.gameObject.SetActive(false);
        }
        else
        {
            // Restores the shared back button that UpdateData hid, then reopens the map on page 1,
            // reselecting the stored area if there is one.
            MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(true);
            MapWnd2.m_NowPage = 1;
            MainScreen.self.OpenMapWndInner(true);
            if (MapWnd2.m_uAreaID != 0)
            {
                MapWnd2.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID);
            }
            
        }
    }

    public void RecoverAp()
    {
        ObjShow(false);
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, new Vector3(0, 0, -800));
        MainScreen.self.m_RecoverApWnd.m_Tween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND, BackKeys.BackBtnType.RECOVER_AP_WND);
    }

    void UpdateData()
    {
        // This window's return button handles back while it is open.
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        m_FriendDataTip.CloseFriendDataTip(null);
        m_FriendDataTip.NoShowBtn();

        UpdateFriendList();
        // In the tutorial the rank sort runs, which also picks m_NewHandInviteFriendObj.
        if (NewHandWnd.m_Self != null)
        {
            SortByRank(null);
        }
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NHF_FRIENDBATTLE))
        {
            MainScreen.self.NewHandCallBackDo();
        }
    }

    /// <summary>
    /// Top row under SortByRank, clicked by the tutorial; it is null until SortByRank runs, and a
    /// null click does nothing.
    /// </summary>
    private InviteFriendObj m_NewHandInviteFriendObj;
    public void NewHandClickInviteFriendObj()
    {
        ClickInviteFriendObj(m_NewHandInviteFriendObj);
    }

    void ClickInviteFriendObj(InviteFriendObj inviteFriendObj)
    {
        if (inviteFriendObj != null)
        {
            //汰換畫面至PartyWnd
            PartyWnd.Create(transform.parent.transform, transform.position, m_MapID, SVR_DEFINE.LoginID2InviteID(inviteFriendObj.m_FriendData.friendDbHeroData.lAccID), inviteFriendObj.m_FriendData,g_stamp);
            // The invite id is derived from the friend hero's account id; this window is destroyed
            // once PartyWnd replaces it.
            DestroyWnd();
        }
    }
    public void UpdateFriendList()
    {
        // DestroyImmediate removes old rows at once; a deferred Destroy would leave them as grid
        // children until the frame ends.
        if (m_FriendObjList.Count > 0)
        {
            foreach (InviteFriendObj friendObj in m_FriendObjList.Values.ToList())
            {
                DestroyImmediate(friendObj.gameObject);
            }
            m_FriendObjList.Clear();
        }
    
        foreach (var item in g_FriendDatas)
        {
            if (m_FriendObjList.ContainsKey(item.Key))
            {
                m_FriendObjList[item.Key].SetData(item.Value);
            }
            else
            {
                InviteFriendObj InviteFriendObj = InviteFriendObj.Create(m_Grid.transform, new Vector3(0, 0, -5), item.Value, ClickInviteFriendObj, m_FriendDataTip.SetData);
                // Each new row switches the shared tip to HERO mode, replacing the PLAYER mode set
                // in Init.
                m_FriendDataTip.m_infotype = FriendDataTip.INFOTYPE.HERO;
                m_FriendObjList.Add(item.Key, InviteFriendObj);
            }
        }
            // Reapplies the saved sort, which renames the new rows before the grid repositions.
            ClickLabelTip(m_cSortNum);
        m_Grid.repositionNow = true;
    }

    void ClickLabelTip(GameObject go)
    {
        m_SortFriendBtnListObj.SetActive(true);
    }

    void OnSortObj(GameObject go)
    {
        // The sort index is the digits in the button name, e.g. Sort3 gives 3, SortByAttack, so
        // every button name must contain a number Convert.ToByte can parse.
        ClickLabelTip(Convert.ToByte(Regex.Replace(go.name, @"[^0-9]", "")));
    }
    void OnCloseSortList(GameObject go)
    {
        m_SortFriendBtnListObj.SetActive(false);
    }

    void ClickLabelTip(byte cSortNum)
    {
        m_cSortNum = cSortNum;
        // An out-of-range index falls back to 0, the level sort; the label, the row order and the
        // saved preference then follow the index.
        if (m_cSortNum >= m_SortDelegate.Length)
            m_cSortNum = 0;
        m_LabelTip.text = _STRINGDATA_.GetString(m_SortDelegateTipID[m_cSortNum]);
        m_SortDelegate[m_cSortNum](null);
        PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_FRIEND_SELECT_SORT, m_cSortNum);
    }

    void SortByAttrib(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            // Attribute counts against rank and level: attribute 2, rank 3, level 10 give -20000 +
            // 3000 + 10 = -16990 and the name 4294984285. A higher attribute therefore sorts
            // later, while within one attribute a higher rank, then level, sorts first.
            friendObj.name = string.Format("{000}", UInt32.MaxValue - (friendObj.m_HeroBall.m_HeroData.cAttrib * -10000 + 
                friendObj.m_HeroBall.m_HeroData.cRank * 1000 + friendObj.m_HeroBall.m_HeroDBData.nLevel));
        }
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }
    void SortByRank(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            // Key is rank * 1000 + level: rank 5, level 60 give 5060 and the name 4294967295 -
            // 5060 = 4294962235. Names stay ten digits long, so name order is number order and
            // higher keys come first.
            friendObj.name = string.Format("{000}", UInt32.MaxValue - (friendObj.m_HeroBall.m_HeroData.cRank * 1000 + friendObj.m_HeroBall.m_HeroDBData.nLevel));
        }

        // Keeps the row with the numerically smallest name, which is the first row in the grid.
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            if (m_NewHandInviteFriendObj == null)
            {
                m_NewHandInviteFriendObj = friendObj;
            }
            else if (Convert.ToUInt32(friendObj.name) < Convert.ToUInt32(m_NewHandInviteFriendObj.name))
            {
                m_NewHandInviteFriendObj = friendObj;
            }
        }
        
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }
    void SortByLevel(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            friendObj.name = string.Format("{000}", UInt32.MaxValue - friendObj.m_HeroBall.m_HeroDBData.nLevel);
        }
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }

    void SortByLife(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            // Parses the label SetData filled from nHPMax; the attack and defence sorts do the
            // same with their labels, so each label must hold a plain unsigned integer.
            friendObj.name = string.Format("{000}", UInt32.MaxValue - (Convert.ToUInt32(friendObj.m_HeroAttrib_HP.text)));
        }
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }

    void SortByAttack(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            friendObj.name = string.Format("{000}", UInt32.MaxValue - (Convert.ToUInt32(friendObj.m_HeroAttrib_ATK.text)));
        }
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }

    void SortByDefence(GameObject go)
    {
        foreach (InviteFriendObj friendObj in m_FriendObjList.Values)
        {
            friendObj.name = string.Format("{000}", UInt32.MaxValue - (Convert.ToUInt32(friendObj.m_HeroAttrib_DEF.text)));
        }
        m_Grid.Reposition();
        m_SortFriendBtnListObj.SetActive(false);
    }
}

public class InviteFriendObj : MonoBehaviour
{
    public UILabel m_HeroAttrib_HP,
        m_HeroAttrib_ATK,
        m_HeroAttrib_DEF,
        m_FriendName;
    public CLIENT_FRIEND_DATA m_FriendData;
    public HeroBall m_HeroBall;
    public UILabel m_FriendOrNot, m_FP;
    public delegate void OnClickFriendObj(InviteFriendObj InviteFriendObj);
    public GameObject m_InviteBtn;
    public OnClickFriendObj m_OnClickFriendObj;
    public ShowFriendDataTip m_ShowFriendDataTip;
    public delegate void ShowFriendDataTip(CLIENT_FRIEND_DATA FriendData);

    void ShowTip(GameObject Obj)
    {
        if (m_ShowFriendDataTip != null && m_FriendData != null)
            m_ShowFriendDataTip(m_FriendData);
    }

    public static InviteFriendObj Create(Transform Parent, Vector3 Pos, CLIENT_FRIEND_DATA FriendData, OnClickFriendObj Func, ShowFriendDataTip ShowFriendDataTip)
    {
        // Loads the row prefab under the grid and builds its HeroBall, made draggable so a drag on
        // it scrolls the list.
        InviteFriendObj friendObj = (GData.dataLoadManager.LoadObject("InviteFriendObj", "ResGUI/BattleWnd/")).GetComponent<InviteFriendObj>();

        friendObj.transform.parent = Parent;
        friendObj.transform.localPosition = Pos;
        NGUITools.SetActive(friendObj.gameObject, true);
        friendObj.m_HeroBall = HeroBall.Create(friendObj.transform, new Vector3(-261.5f, 0.5f, -4), FriendData.friendDbHeroData, false, HeroSelectWnd.FilterResult.NONE);
        friendObj.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
        friendObj.m_HeroBall.gameObject.SetActive(true);
        friendObj.m_OnClickFriendObj = Func;
        friendObj.m_ShowFriendDataTip = ShowFriendDataTip;
        // The invite button is hooked after SetData, which leaves a row with FS_IN_HEI status
        // inactive and its labels unfilled.
        friendObj.SetData(FriendData);
        UIEventListener.Get(friendObj.m_InviteBtn).onClick = friendObj.ClickFriendObj;

        //隱藏引用的隊長文字
        friendObj.m_HeroBall.m_StateLabel.gameObject.SetActive(false);
        return friendObj;
    }
    public void SetData(CLIENT_FRIEND_DATA FriendData)
    {
        if (FriendData == null)
            return;
        this.m_FriendData = FriendData;
        if (m_FriendData.dbFriendData.uStatus == (uint)_FRIEND_STATE.FS_IN_HEI)
        {
            gameObject.SetActive(false);
            return;
        }
        m_FriendName.text = m_FriendData.pFriendName;

        ProtoHero protoHero = new ProtoHero(m_FriendData.friendDbHeroData);
        m_HeroAttrib_HP.text = protoHero.nHPMax.ToString();
        m_HeroAttrib_ATK.text = protoHero.nATK.ToString();
        m_HeroAttrib_DEF.text = protoHero.nDEF.ToString();

        // Friends and non-friends differ only in the status text; both show the link number
        // derived from nFeel.
        if (m_FriendData.dbFriendData.uStatus == (uint)_FRIEND_STATE.FS_FRIEND)
        {
            m_FriendOrNot.text = _STRINGDATA_.GetString(5226);
            m_FP.text = DB_FRIEND_DATA.GetLinkNum(FriendData.dbFriendData.nFeel).ToString();
        }
        else if (m_FriendData.dbFriendData.uStatus != (uint)_FRIEND_STATE.FS_FRIEND)
        {
            m_FriendOrNot.text = _STRINGDATA_.GetString(5227);
            m_FP.text = DB_FRIEND_DATA.GetLinkNum(FriendData.dbFriendData.nFeel).ToString();
        }
    }

    void ClickFriendObj(GameObject Obj)
    {
        if (m_OnClickFriendObj != null)
            m_OnClickFriendObj(this);
    }

}
