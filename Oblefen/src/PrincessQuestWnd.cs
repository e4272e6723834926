/*
 * Shows one favorability quest for a hero's picture group and lets the player claim it. Create
 * loads the singleton window, shows it, then SetHero resolves the hero through the hero and group
 * tables, finds the player's feeling entry for that group, and calls SetQuest with the group's
 * base quest ID plus the feeling's progress. SetQuest fills the title, text, reward icons and
 * condition panel, and stores m_QuestData and isCanGet, which the click handlers read later.
 * ClearQuest and ErrorForNoFP are public entry points that act on the quest stored by SetQuest.
 */
using UnityEngine;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class PrincessQuestWnd : GeneralWnd<PrincessQuestWnd>
{
    public UILabel m_QuestTitle;          //任务标题
    public UILabel m_QuestComment;        //任务介绍
    public GameObject[] m_RewardObj = new GameObject[0];      //奖励道具的图标(Prefab)
    public UISprite[] m_RewardSprite = new UISprite[0];     //奖励道具的Sprite
    public GameObject m_ItemWnd;          //指定道具的背景
    public UISprite m_CItemSprite;        //指定道具的图标
    public UILabel m_CItemLabel;          //指定道具的介绍
    public GameObject m_CostWnd;          //事件的背景
    public UILabel m_CostLabel;           //事件的介绍
    public GameObject m_CItemObj;         //指定道具的区域(点击有效，弹出道具详细信息)
    public GameObject m_GetRewardBtn;     //立刻审核按钮
    public UISprite m_GetRewardSprite;    //立刻审核按钮
    public UILabel m_GetRewardLabel;      //立刻审核按钮

    /// <summary>
    /// Hero record last passed to SetHero; it is kept so that a later SetHero(null) reuses it.
    /// </summary>
    private DB_HERO_DATA m_PrincessDBData;
    /// <summary>
    /// Feeling entry for the hero's picture group; its uTaskProgres offsets the quest ID, and its
    /// stat fields feed several conditions in SetQuest.
    /// </summary>
    private DB_HERO_FEELING m_HeroFeeling;
    /// <summary>
    /// Quest row loaded by SetQuest; read by the click handlers, ClearQuest and ErrorForNoFP.
    /// </summary>
    private _QUESTDATA_ m_QuestData;
    /// <summary>
    /// Set only in the handled cases of SetQuest; the default case returns before assigning it, so
    /// it keeps the previous quest's value.
    /// </summary>
    private bool isCanGet;                   //当前任务的完成条件是否满足
    /// <summary>
    /// Handlers are added with += in Start, which Unity runs once per component, so reshowing the
    /// window does not register them twice.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(m_GetRewardBtn).onClick += GetRewardOnClick;
        UIEventListener.Get(m_CItemObj).onClick += OnClickCItem;
        // Every reward slot shares one handler; OnClickRewardObj finds the slot from its position
        // in m_RewardObj.
        foreach (var itemobj in m_RewardObj)
        {
            UIEventListener.Get(itemobj).onClick += OnClickRewardObj;
        }
    }

    /// <summary>
    /// Hides the base Create; the lines after the base call read m_Self, so that call must have set
    /// it.
    /// </summary>
    public static new PrincessQuestWnd Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData)
    {
        PrincessQuestWnd.Create("PrincessQuestWnd", "ResGUI/HeroWnd/");
        NGUITools.SetActive(m_Self.gameObject, true);
        // ObjShow runs before SetHero, so the title, background and music change even when SetHero
        // returns early.
        m_Self.ObjShow(true);
        m_Self.SetHero(heroDBData);
        // Parent and position are set after the content is filled; localPosition is relative to
        // the new parent.
        m_Self.transform.parent = parentTrans;
        m_Self.transform.localPosition = localPos;
        return m_Self;
    }

    /// <summary>
    /// 设置与玩家交互的英雄
    /// </summary>
    public void SetHero(DB_HERO_DATA heroDBData)
    {
        // A null argument keeps the stored hero, so SetHero(null) refreshes the quest for the
        // current hero.
        if (null != heroDBData)
        {
            m_PrincessDBData = heroDBData;
        }
        if (null == m_PrincessDBData)
        {
            return;
        }
        _HERODATA_ xmlHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        // Feelings and quests are keyed by the picture group ID (uPicid), not the single hero ID,
        // so heroes of one group share one quest line.
        _HEROGROUPDATA_ xmlHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(xmlHeroData.uPicid);

        //根据玩家对英雄的感情设置显示
        if (!GData.PlayerParams.m_HeroFeelings.ContainsKey(xmlHeroData.uPicid))
        {
            // Without a feeling entry the panel keeps whatever quest it showed before.
            return;
        }
        m_HeroFeeling = GData.PlayerParams.m_HeroFeelings[xmlHeroData.uPicid];

        // A base quest ID of 0 marks a group without quests.
        if (xmlHeroGroupData.uHeroQuestID == 0)
        {
            return;
        }

        // Quest IDs run consecutively per group: a base ID of 5000 with progress 2 shows quest
        // 5002.
        SetQuest(xmlHeroGroupData.uHeroQuestID + m_HeroFeeling.uTaskProgres);
    }

    /// <summary>
    /// Showing also switches the main screen title, background and music; hiding only deactivates
    /// the object and leaves those unchanged.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(3802);
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM");
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

        }
    }

    private void GetRewardOnClick(GameObject obj)
    {
        // isCanGet comes from the last SetQuest, so it reflects the player's values when the panel
        // was filled, not at the moment of the click.
        if (isCanGet)
        {
            Debugger.LogError("领取奖励" + m_QuestData.id);
            // Only the request is sent; this method changes no local state.
            NetworkTask.PostPacket(new C2M_ClearFavorabilityQuest
            {
                uPicXID = m_HeroFeeling.uPic_XID,
                uQuestID = m_QuestData.id
            });
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3836));
        }
    }

    /// <summary>
    /// uFinTar1 is read as an item ID here; if no item row matches, nothing opens.
    /// </summary>
    private void OnClickCItem(GameObject go)
    {
        Debug.Log(m_QuestData.uFinTar1);
        _ITEMDATA_ xmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uFinTar1);

        if (null == xmlData)
        {
            return;
        }
        // ItemTipWnd is a singleton: the first click creates it under this window, later clicks
        // reactivate and refill the same instance.
        if (null == ItemTipWnd.m_Self)
        {
            ItemTipWnd.Create(transform, new Vector3(0, 0, -150));

            // SetEquipData is used when cType is 2; every other type goes through SetItemData.
            if (xmlData.cType != 2)
            {//代表不是装备
                ItemTipWnd.m_Self.SetItemData(xmlData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(xmlData);
            }
        }
        else
        {
            NGUITools.SetActive(ItemTipWnd.m_Self.gameObject, true);
            if (xmlData.cType != 2)
            {//代表不是装备
                ItemTipWnd.m_Self.SetItemData(xmlData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(xmlData);
            }
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }

    /// <summary>
    /// The slot index found here is also the index into the quest's uItems list that SetQuest used
    /// to fill the slots.
    /// </summary>
    private void OnClickRewardObj(GameObject go)
    {
        int index = System.Array.IndexOf(m_RewardObj, go);
        _ITEMDATA_ xmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uItems[index]);

        if (null == xmlData)
        {
            return;
        }
        if (null == ItemTipWnd.m_Self)
        {
            ItemTipWnd.Create(transform, new Vector3(0, 0, -150));

            if (xmlData.cType != 2)
            {//代表不是装备
                ItemTipWnd.m_Self.SetItemData(xmlData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(xmlData);
            }
        }
        else
        {
            NGUITools.SetActive(ItemTipWnd.m_Self.gameObject, true);
            if (xmlData.cType != 2)
            {//代表不是装备
                ItemTipWnd.m_Self.SetItemData(xmlData);
            }
            else
            {
                ItemTipWnd.m_Self.SetEquipData(xmlData);
            }
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }

    /// <summary>
    /// Loads the quest row and rebuilds the whole panel; each condition branch picks the visible
    /// panel, computes isCanGet from current player data and writes the required and current
    /// values.
    /// </summary>
    private void SetQuest(uint uQuestID)
    {
        m_QuestData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(uQuestID);

        m_QuestTitle.text = m_QuestData.pName;
        m_QuestComment.text = m_QuestData.pComment;
        // Slots whose reward ID is 0 are hidden; rewards {101, 0, 0} on three slots show only slot
        // 0.
        for (int i = 0; i < m_RewardObj.Count(); i++)
        {
            if (m_QuestData.uItems[i] != 0)
            {
                m_RewardObj[i].SetActive(true);
                _ITEMDATA_ itemdata = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uItems[i]);
                m_RewardSprite[i].LoadAndSetIconExbyItemIcon(itemdata.pIcon, itemdata.pPath);
            }
            else
            {
                m_RewardObj[i].SetActive(false);
            }
        }

        // Holds the player's current value as text, wrapped in the [ff0000]...[-] NGUI color tags
        // when it falls short of the requirement.
        string numStr = string.Empty;
        // Only the first finish condition (cFinType1, uFinTar1, uFinCnt1) is evaluated.
        switch (m_QuestData.cFinType1)
        {
            case (byte)ConditionType.GetMoney:  //交钱，改变调用的窗口，本质需要di交钱的接口
                ChangeWndType(1);
                // The player's value is cast to uint before the comparison; money 1200 against
                // uFinCnt1 1000 passes and shows 1200 without color tags.
                isCanGet = (uint)GData.PlayerParams.m_SelfData.nMoney >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? GData.PlayerParams.m_SelfData.nMoney.ToString() : "[ff0000]" + GData.PlayerParams.m_SelfData.nMoney + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3814) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3815) + numStr;
                break;
            case (byte)ConditionType.GetLink:  //花链接，改变调用的窗口，本质需要di花链接的接口
                ChangeWndType(1);
                isCanGet = (uint)GData.PlayerParams.m_SelfData.nLink >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? GData.PlayerParams.m_SelfData.nLink.ToString() : "[ff0000]" + GData.PlayerParams.m_SelfData.nLink + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3816) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3817) + numStr;
                break;
            case (byte)ConditionType.IsOwnTheHero:  //拥有当前Pic对应的某个英雄，改变调用窗口，不需要进行操作
                ChangeWndType(1);
                // Here uFinTar1 is a picture group ID; the label shows the name of that group's
                // hero (uHeroXID), using one string when owned and another when not.
                isCanGet = GData.PlayerParams.IsLogHeroPicID(m_QuestData.uFinTar1);
                m_CostLabel.text = isCanGet ? string.Format(_STRINGDATA_.GetString(3819), _GAMEDATA_<uint, _HERODATA_>.GetData(_GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_QuestData.uFinTar1).uHeroXID).pName) :
                    string.Format(_STRINGDATA_.GetString(3818), _GAMEDATA_<uint, _HERODATA_>.GetData(_GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_QuestData.uFinTar1).uHeroXID).pName);
                break;
            case (byte)ConditionType.HeroLevel100:  //当前Pic对应英雄的最高等级达到要求，改变调用窗口，不需要进行操作
                ChangeWndType(1);
                // This stays 0 when no hero of the target group is owned.
                int nMaxLv = 0; //比较后，对应英雄中的最高等级
                // Scans every owned hero and keeps the highest level among those whose group
                // matches uFinTar1; levels 40 and 85 in the group give 85, which is checked
                // against uFinCnt1.
                foreach (DB_HERO_DATA hDBData in GData.PlayerParams.m_HeroDatas.Values)
                {
                    _HERODATA_ xmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(hDBData.uXID);
                    if (xmlData.uPicid == m_QuestData.uFinTar1)
                    {
                        if (nMaxLv < hDBData.nLevel)
                        {
                            nMaxLv = hDBData.nLevel;
                        }
                    }
                }
                isCanGet = (uint)nMaxLv >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? nMaxLv.ToString() : "[ff0000]" + nMaxLv + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3820) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3821) + numStr;
                break;
            // Compares one feeling stat of this hero group, chosen by uFinTar1, with uFinCnt1.
            case (byte)ConditionType.HpLevel:
                ChangeWndType(1);
                int nStatValue = 0;
                // uFinTar1 from 1 to 5 picks one of the five feeling stats; any other value leaves
                // nStatValue at 0.
                if (m_QuestData.uFinTar1 == 1)
                {
                    nStatValue = m_HeroFeeling.iNumericalA;
                }
                else if (m_QuestData.uFinTar1 == 2)
                {
                    nStatValue = m_HeroFeeling.iNumericalB;
                }
                else if (m_QuestData.uFinTar1 == 3)
                {
                    nStatValue = m_HeroFeeling.iNumericalC;
                }
                else if (m_QuestData.uFinTar1 == 4)
                {
                    nStatValue = m_HeroFeeling.iNumericalD;
                }
                else if (m_QuestData.uFinTar1 == 5)
                {
                    nStatValue = m_HeroFeeling.iNumericalE;
                }
                isCanGet = (uint)nStatValue >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? nStatValue.ToString() : "[ff0000]" + nStatValue + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3822) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3823) + numStr;
                break;
            case (byte)ConditionType.InteractiveCount:
                ChangeWndType(1);
                // The current count comes from iClosingConditions of the feeling entry.
                isCanGet = (uint)m_HeroFeeling.iClosingConditions >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? m_HeroFeeling.iClosingConditions.ToString() : "[ff0000]" + m_HeroFeeling.iClosingConditions + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3824) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3825) + numStr;
                break;
            case (byte)ConditionType.NeedItemCount:  //交指定道具，改变调用的窗口，本质需要di交道具的接口
                // Item hand-in uses the item panel instead of the cost panel; clicking m_CItemObj
                // then opens this item's tooltip.
                ChangeWndType(0);

                _ITEMDATA_ itemdata = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uFinTar1);
                m_CItemSprite.LoadAndSetIconExbyItemIcon(itemdata.pIcon, itemdata.pPath);
                // GetItemNum is called for the check and again for the text; both calls read the
                // same item ID, uFinTar1.
                isCanGet = GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) >= m_QuestData.uFinCnt1;
                numStr = isCanGet ? GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1).ToString() : "[ff0000]" + GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) + "[-]";
                m_CItemLabel.text = _STRINGDATA_.GetString(3826) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3827) + numStr;
                break;

            // An unknown condition type shows an alert and returns before the panels and button
            // colors are updated, so the previous panel state and isCanGet remain.
            default:
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5216));
                return;
        }

        // The claim button is dimmed to grey (0.375) when the condition is unmet, but it stays
        // clickable; GetRewardOnClick then shows an alert.
        m_GetRewardSprite.color = isCanGet ? Color.white : new Color(0.375f, 0.375f, 0.375f);
        m_GetRewardLabel.color = isCanGet ? Color.white : new Color(0.375f, 0.375f, 0.375f);
    }

    /// <summary>
    /// Hides both condition panels, then shows the item panel for 0 or the cost panel for 1; any
    /// other value leaves both hidden.
    /// </summary>
    private void ChangeWndType(byte type)
    {
        m_ItemWnd.SetActive(false);
        m_CostWnd.SetActive(false);

        switch (type)
        {
            case 0:
                m_ItemWnd.SetActive(true);
                break;
            case 1:
                m_CostWnd.SetActive(true);
                break;
        }



    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public void ClearQuest()
    {
        // A positive uEDTalk plays that ending talk; otherwise an alert appears whose callback
        // runs CloseWnd.
        if (m_QuestData.uEDTalk > 0)
        {
            // The talk window is created on first use, parented to the main screen and cached in
            // MainScreen.self.m_TalkWnd for reuse.
            if (null == MainScreen.self.m_TalkWnd)
            {
                //生成WND
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }

            MainScreen.self.m_TalkWnd.ObjShow(true);
            MainScreen.self.m_TalkWnd.PrincessTalkPlay(m_QuestData.uEDTalk, true);
            // The same back step CloseWnd performs runs right after the talk starts.
            BackKeys.self.PlayBack(null);
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3842), new AlertWnd.OnCallBack(CloseWnd));
        }
    }

    public void ErrorForNoFP()
    {
        // iFavorability is divided by 10 with integer division, so 755 shows 75, matching the
        // percent scale PrincessWnd uses (1000 is 100.0%).
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(3829), m_QuestData.iFavorability / 10));
    }

    /// <summary>
    /// Alert callback used by ClearQuest when the quest has no ending talk.
    /// </summary>
    private void CloseWnd()
    {
        BackKeys.self.PlayBack(null);
    }
}
