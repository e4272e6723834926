/*
 * Drives a point-collection event screen through three views: team editing, choosing among three
 * defender teams, and a cleared state showing a champion. Button handlers mostly send request
 * packets, and public setters such as SetRankingDatas, SetReadyWnd and ReSetChangeBonusTypeWnd
 * fill the UI from the results. Init must run before the rule and bonus popups, because it loads
 * the data list they search. The ranking popup runs a tween chain through the public callbacks,
 * and m_IsRankingBoardOpenFinish stays false until the last step. Team slots are saved in
 * PlayerPrefs under "PointCollection0" to "PointCollection3" when defenders are requested, and
 * Init reads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;
using TELRELIN.Battle;

public class PointCollectionWnd : GeneralWnd<PointCollectionWnd>
{
    public UnityEngine.GameObject m_MainEditWnd;
    public UnityEngine.GameObject m_StrengthObj;
    public UILabel m_StrengthLabel;
    public UnityEngine.GameObject m_ReadyWnd;
    public UnityEngine.GameObject m_ClearMainWnd;
    public UnityEngine.GameObject m_BtnPipes;
    public UnityEngine.GameObject m_RuleBtn;
    public UnityEngine.GameObject m_RankingBtn;
    public UnityEngine.GameObject m_BonusBtn;
    public UnityEngine.GameObject m_GetAPBtn;
    public UILabel m_APTimeLabel;
    /// <summary>
    /// Four energy icons. Update lights them from the time left until m_MyPointCollectionData.lAP.
    /// </summary>
    public UISprite[] m_APSprite = new UISprite[4];
    public UILabel m_TotlePointLabel;
    public AlertHeroSelectWnd m_AlertHeroSelectWnd;
    /// <summary>
    /// The four hero slots of the team being edited. Their order is the order of the hero IDs sent
    /// to the server and of the PlayerPrefs keys.
    /// </summary>
    public EditPvPTeamObj[] m_EditTemObjs = new EditPvPTeamObj[4];
    public UnityEngine.GameObject m_GetDefBtn;
    public UnityEngine.GameObject m_ShowAllTypeWnd;
    public TweenPosition m_ShowAllTypeTween;
    public UnityEngine.GameObject m_RuleTypeWnd;
    public UISprite[] m_PlaqueItemsPic;
    public UILabel m_RankingBonusLabel;
    public UnityEngine.GameObject m_RuleObj;
    public UnityEngine.GameObject m_RuleBG;
    public UILabel m_RuleLabel;
    public UnityEngine.GameObject m_RankingBoardTypeWnd;
    public UnityEngine.GameObject m_TopThreeWnd;
    public UnityEngine.GameObject m_AllRankingWnd;
    public UILabel m_MyRankLabel;
    public UILabel m_ChampionTalkLabel;
    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public UISprite m_ChampionHeroPic;
    public TweenPosition m_ChampionHeroTween;
    public UILabel m_ChampionName;
    public UILabel m_ChampionPoint;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenScale m_ChampionWordTweenS;
    public TopThreeObj[] m_TopThreeObjs;
    public UnityEngine.GameObject m_ShowAllBtn;
    public UnityEngine.GameObject m_RankingArea;
    public UIDraggablePanel m_RankingReset;
    public UnityEngine.GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_PointCollectionItemGrid;
    public UILabel m_AccPointLabel;
    public UnityEngine.GameObject m_WinCountObj;
    public UILabel m_WinCountLabel;
    public TweenAlpha m_WinCountTweenA;
    public TweenScale m_WinCountTweenS;
    public UnityEngine.GameObject m_StartBattleBtn;
    /// <summary>
    /// Three defender-team buttons; the index of the one clicked becomes m_nChosenDefTeam.
    /// </summary>
    public UnityEngine.GameObject[] m_DefBtn = new UnityEngine.GameObject[3];
    public UISprite[] m_DefBG = new UISprite[3];
    public UnityEngine.GameObject m_BannerObj;
    public UILabel[] m_DefPointLabel = new UILabel[3];
    public UILabel[] m_DefStrengthLabel = new UILabel[3];
    /// <summary>
    /// The three defender arrays hold 12 entries, four per team, indexed team * 4 + hero, so team 2
    /// hero 3 is entry 11.
    /// </summary>
    public UISprite[] m_ShowDefenderHeroFace = new UISprite[12];
    public UILabel[] m_ShowDefenderLvLabel = new UILabel[12];
    public UISprite[] m_ShowDefenderRankSprite = new UISprite[12];
    public UILabel m_ClearTalkLabel;
    public TweenAlpha m_ClearTalkLTween;
    public TweenAlpha m_ClearTalkSTween;
    public UISprite m_ClearHeroPic;
    public TweenPosition m_ClearHeroTween;
    public UILabel m_ClearName;
    public UILabel m_ClearPoint;
    public UISprite m_ClearPicSprite;
    public TweenPosition m_ClearPaperTween;

    /// <summary>
    /// Index of the edit slot whose hero selector is open. ClickEditObj sets it and GetSelectHero
    /// reads it when the selector returns.
    /// </summary>
    private byte m_cPosNum;
    private List<ActivityBonusItem> m_PointCollectionItemList = new List<ActivityBonusItem>();
    /// <summary>
    /// Assigned in Init; OnRuleBtn, SetPointCollectionRankBonusData and OnGetItemData search it for
    /// the RULE and BONUS entries.
    /// </summary>
    private List<_POINTCOLLECTIONDATA_> m_PointCollectionDataList;
    /// <summary>
    /// Ranking entries from SetRankingDatas in rank order; index 0 is the champion.
    /// </summary>
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    /// <summary>
    /// Shared by the champion setup in SetTopThreeData and the clear view in Init; each overwrites
    /// it.
    /// </summary>
    private _HERODATA_ m_ChampionHeroData;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData;
    /// <summary>
    /// True while the ranking popup is opening or open; CloseShowAllTypeWnd clears it so
    /// ShowAllTypeCallBack resets the tweens instead of playing them.
    /// </summary>
    private bool m_IsRankingBoardOpen = false;
    /// <summary>
    /// False from SetTopThreeData until ChampionTalkTweenCallBack, which blocks the full ranking
    /// list during the champion animation.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true;
    /// <summary>
    /// Selected defender team, 0 to 2, or -1 for none; OnStartBattleBtn refuses to start outside
    /// that range.
    /// </summary>
    private int m_nChosenDefTeam = -1;

    void Awake()
    {
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_RankingBtn).onClick += OnRankingBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_BonusBtn).onClick += OnBonusBtn;
        UIEventListener.Get(m_GetDefBtn).onClick += OnGetDefBtn;
        UIEventListener.Get(m_GetAPBtn).onClick += OnGetAPBtn;
        UIEventListener.Get(m_StartBattleBtn).onClick += OnStartBattleBtn;
        foreach (EditPvPTeamObj item in m_EditTemObjs)
        {
            // UIDragPanelContents forwards drags on the slot to its enclosing draggable panel, so
            // the slot can still scroll the list while it takes clicks.
            item.gameObject.AddComponent<UIDragPanelContents>();
            UIEventListener.Get(item.gameObject).onClick += OnEditTeamHero;
        }
        foreach (UnityEngine.GameObject item in m_DefBtn)
        {
            UIEventListener.Get(item).onClick += OnDefBtn;
        }
    }
    void Update()
    {
        // lAP is the server tick at which energy is full again; once reached, every icon is lit
        // and the timer shows zero.
        if (GData.PlayerParams.GetServerTimeTicks() >= GData.PlayerParams.m_MyPointCollectionData.lAP)
        {
            m_APTimeLabel.text = "00:00:00";
            foreach (UISprite item in m_APSprite)
            {
                if (item.spriteName != "Energy_on")
                {
                    item.spriteName = "Energy_on";
                }
            }
        }
        else
        {
            // Values are DateTime ticks of 100 ns, so 2 * 36000000000 is two hours, one energy
            // point. With 5 hours left, 5 / 2 = 2, so count = 3 - 2 = 1 and only icon 0 is lit.
            long time = GData.PlayerParams.m_MyPointCollectionData.lAP - GData.PlayerParams.GetServerTimeTicks();
            long count = 3 - time / (2 * 36000000000);
            // The fourth icon is lit only in the branch above, so with under two hours left three
            // icons are lit.
            for (int i = 0; i < 4; i++)
            {
                if (count > i)
                {
                    if (m_APSprite[i].spriteName != "Energy_on") m_APSprite[i].spriteName = "Energy_on";
                }
                else
                {
                    if (m_APSprite[i].spriteName != "Energy_off") m_APSprite[i].spriteName = "Energy_off";
                }
            }
            // The remainder is the time until the next point: 5 hours minus (3 - 1) * 2 hours
            // leaves 1 hour, shown as "01:00:00".
            time -= (3 - count) * 2 * 36000000000;
            m_APTimeLabel.text = new System.DateTime(time).ToString("HH:mm:ss");
        }
    }

    void OnRuleBtn(UnityEngine.GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        // Base Y of the rule text block; it is moved down by the height of the bonus text below.
        float buttomY = -266;
        _POINTCOLLECTIONDATA_ ruleData = m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.RULE);
        if (ruleData == null) return;
        // For plaque i, meaning rank i + 1, pick the first bonus whose rank target reaches that
        // rank. With targets [1,3,10], plaque 0 gets bonus 0 and plaques 1 and 2 get bonus 1.
        for (int i = 0; i < m_PlaqueItemsPic.Count(); i++)
        {
            uint item_id = 0;
            for (int j = 0; j < ruleData.iTargets.Count(); j++)
            {
                if (ruleData.iTargets[j] >= i + 1)
                {
                    item_id = (uint)ruleData.iBonus[j];
                    break;
                }
            }
            _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item_id);
            // With no matching item the method returns here, so the bonus text, layout, tween and
            // back-key entry below are skipped.
            if (data == null) return;
            m_PlaqueItemsPic[i].LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);
        }
        m_RankingBonusLabel.text = string.Empty;
        // Builds one line per bonus tier. A tier directly after the previous target uses the
        // single-rank format; otherwise it uses the range format from previous + 1 to the target.
        // Targets [1,3,10] give rank 1, ranks 2 to 3 and ranks 4 to 10.
        for (int i = 0; i < ruleData.iTargets.Count(); i++)
        {
            _ITEMDATA_ temp_item = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)ruleData.iBonus[i]);
            // Stops at the first tier whose item is missing; lines already built stay.
            if (temp_item == null) break;
            if (i == 0)
            {
                m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.RANKING_BONUS), ruleData.iTargets[i], temp_item.pName);
            }
            else
            {
                m_RankingBonusLabel.text += "\n";
                if (ruleData.iTargets[i - 1] + 1 == ruleData.iTargets[i])
                {
                    m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.RANKING_BONUS), ruleData.iTargets[i], temp_item.pName);
                }
                else
                {
                    m_RankingBonusLabel.text += string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.RANKING_BONUS2), ruleData.iTargets[i - 1] + 1, ruleData.iTargets[i], temp_item.pName);
                }
            }
        }
        // Measured after the text is set, so the rule block sits just below the bonus lines
        // however many there are.
        buttomY -= m_RankingBonusLabel.relativeSize.y * m_RankingBonusLabel.transform.localScale.y;
        m_RuleObj.transform.localPosition = new UnityEngine.Vector3(0, buttomY, 0);
        m_RuleLabel.text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINT_COLLECTION_RULE);
        // The background width stays 606, and its height is 50 plus the scaled height of the rule
        // text.
        m_RuleBG.transform.localScale = new UnityEngine.Vector3(606, 50 + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1f);
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RULE);
    }

    void OnRankingBtn(UnityEngine.GameObject obj)
    {
        // Only sends the request; the board itself opens when SetRankingDatas is called with the
        // result.
        NetworkTask.PostPacket(new C2M_GetRanking { eType = (byte)ActivityType.POINTCOLLECTION });        
    }

    void OnShowAllBtn(UnityEngine.GameObject obj)
    {
        // Ignored until the champion animation has finished.
        if (!m_IsRankingBoardOpenFinish) return;
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        UpdateRankingObjList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RANKING_ALL);
    }

    void UpdateRankingObjList()
    {
        // Scrolls the list back to the top: the clip offset is reset and any SpringPanel is
        // removed, which stops a scroll still in motion.
        m_RankingReset.panel.clipRange = new UnityEngine.Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        m_RankingReset.gameObject.transform.localPosition = new UnityEngine.Vector3(0, -35, 0);
        SpringPanel springPanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            UnityEngine.Object.Destroy(springPanel);
        }
        // Old rows are destroyed and forgotten before the rows are rebuilt from m_RankingDatas.
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj item in m_RankingObjList)
            {
                UnityEngine.Object.DestroyObject(item.gameObject);
            }
            m_RankingObjList.Clear();
        }
        // Builds eight chains of rows. Chain i holds entries i, i+8, i+16 and so on; its first row
        // is created and each later one is cloned from the previous. With 20 entries chain 4 holds
        // 4 and 12 and stops at 20. The list is therefore not in rank order.
        for (int i = 0; i < 8; i++)
        {
            RankingObj parent = null;
            for (int j = 0; ; j++)
            {
                int num = j * 8 + i;
                if (num >= m_RankingDatas.Count) break;
                // Rows are 105 units apart, entry n at y = -105 * n.
                UnityEngine.Vector3 itemPos = new UnityEngine.Vector3(0, 0 - 105 * num, 0);
                if (parent == null)
                {
                    RankingObj temp = RankingObj.Create(m_RankingArea.transform, itemPos, m_RankingDatas[num]);
                    m_RankingObjList.Add(temp);
                    parent = temp;
                }
                else
                {
                    parent = RankingObj.Clone(parent, itemPos, m_RankingDatas[num]);
                    m_RankingObjList.Add(parent);
                }
                // Every row starts disabled so UpdateWidges treats the visible ones as newly shown
                // and fills their data.
                parent.enabled = false;
            }
        }
        UpdateWidges();
    }

    void UpdateWidges()
    {
        // Visible area in the ranking area's space, from the clip rect (centre x,y, size z,w)
        // shifted by the area's Y and padded by 52.5, half a row, so partly visible rows count.
        float minX = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2;
        float maxX = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2;
        float minY = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y - 52.5f;
        float maxY = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y + 52.5f;
        foreach (RankingObj item in m_RankingObjList)
        {
            bool isActive = item.enabled;
            item.enabled = item.m_Center.x >= minX && item.m_Center.x <= maxX && item.m_Center.y >= minY && item.m_Center.y <= maxY;
            // SetData runs only on the change from hidden to visible, so off-screen rows load
            // nothing.
            if (!isActive && item.enabled)
            {
                item.SetData();
            }
            if (item.enabled)
            {
                item.transform.localPosition = item.m_Center;
            }
        }
        m_RankingReset.panel.Refresh();
    }

    void OnBonusBtn(UnityEngine.GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);
        SetPointCollectionRankBonusData();
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_CHANGE_BONUS);
    }

    void SetPointCollectionRankBonusData()
    {
        // Children are detached from the grid because destroyed objects linger until the end of
        // the frame, and Reposition would still lay them out.
        if (m_PointCollectionItemList.Count != 0)
        {
            foreach (ActivityBonusItem item in m_PointCollectionItemList)
            {
                UnityEngine.Object.DestroyObject(item.gameObject);
            }
            m_PointCollectionItemGrid.gameObject.transform.DetachChildren();
            m_PointCollectionItemList.Clear();
        }
        _POINTCOLLECTIONDATA_ bonusData = m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.BONUS);
        if (bonusData == null) return;        
        // Walks tiers from last to first and skips tiers with target 0. The first tier created
        // sits at a fixed spot on the window; the rest go into the grid. With targets
        // [100,300,0,800], tier 3 stands alone and tiers 1 and 0 fill the grid.
        for (int i = bonusData.iTargets.Count() - 1; i >= 0; i--)
        {
            if (bonusData.iTargets[i] == 0) continue;
            // Tier i is claimed when bit i of uGetFlag is set; tier 3 tests 8.
            uint getFlag = Convert.ToUInt32(Math.Pow(2, i));
            if (m_PointCollectionItemList.Count <= 0)
            {
                ActivityBonusItem item = ActivityBonusItem.Create(m_ChangeBonusTypeWnd.transform, new UnityEngine.Vector3(-220, 100, -10), i, (uint)bonusData.iBonus[i], bonusData.iTargets[i],
                                                                            (GData.PlayerParams.m_MyPointCollectionData.uGetFlag & getFlag) != 0,
                                                                            new ActivityBonusItem.GetItemDataDelegate(OnGetItemData));
                m_PointCollectionItemList.Add(item);
            }
            else
            {
                ActivityBonusItem item = ActivityBonusItem.Create(m_PointCollectionItemGrid.transform, UnityEngine.Vector3.zero, i, (uint)bonusData.iBonus[i], bonusData.iTargets[i],
                                                                            (GData.PlayerParams.m_MyPointCollectionData.uGetFlag & getFlag) != 0,
                                                                            new ActivityBonusItem.GetItemDataDelegate(OnGetItemData));
                m_PointCollectionItemList.Add(item);
            }
        }
        m_PointCollectionItemGrid.Reposition();
        m_AccPointLabel.text = _STRINGDATA_.GetString((uint)STRING_INDEX.ACCUMULATE_POINT) + GData.PlayerParams.m_MyPointCollectionData.iPoint;
    }

    /// <summary>
    /// Called by a bonus item with its tier index. Tiers with no target or bonus do nothing, and a
    /// target above the player's points shows an alert instead of sending the claim.
    /// </summary>
    void OnGetItemData(int iGetValue)
    {
        _POINTCOLLECTIONDATA_ bonusData = m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.BONUS);
        if (bonusData == null) return;
        if (bonusData.iTargets[iGetValue] <= 0 || bonusData.iBonus[iGetValue] <= 0) return;
        if (bonusData.iTargets[iGetValue] > GData.PlayerParams.m_MyPointCollectionData.iPoint)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_NOWPINT_NOTENOUGH),
                null);
            return;
        }
        NetworkTask.PostPacket(new C2M_GetPointCollectionAccItem { want_id = iGetValue });
    }

    void OnGetDefBtn(UnityEngine.GameObject obj)
    {
        List<long> selectedHeroID = new List<long>();
        // Collects unique IDs in slot order, skipping empty slots and ID 0; all four slots must
        // hold a hero.
        foreach (var item in m_EditTemObjs)
        {
            if (item.m_HeroDBData == null) continue;
            if (item.m_HeroDBData.lUniqID == 0) continue;
            selectedHeroID.Add(item.m_HeroDBData.lUniqID);
        }
        if (selectedHeroID.Count != 4)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_EDIT_HERONOTENOUGH), null);
            return;
        }
        for (int i = 0; i < m_EditTemObjs.Count(); i++)
        {
            // Saved per slot so Init can restore the team the next time the edit view opens.
            UnityEngine.PlayerPrefs.SetString("PointCollection" + i, selectedHeroID[i].ToString());
        }
        NetworkTask.PostPacket(new C2M_GetPointCollectionDef { lHeroIDs = selectedHeroID.ToArray() });
    }

    /// <summary>
    /// Called by the button. The cost is one AP item while the player owns one, else the point
    /// price of the special product, and confirming calls BuyAP.
    /// </summary>
    public void OnGetAPBtn(UnityEngine.GameObject obj)
    {
        string pCost = string.Empty;
        _ITEMDATA_ getItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)SpecialItem.POINTCOLLECTION_AP);
        uint priceValue = GData.PlayerParams.GetSpecialProduct((uint)GData.SpecialProductID.USE_MONEY_BUY_POINTCOLLECTION_AP).uShopProductPrice;
        DB_ITEM_DATA item_data = GData.PlayerParams.FindItem((uint)SpecialItem.POINTCOLLECTION_AP);
        if (item_data != null && item_data.uNum > 0)
        {
            pCost = getItemData.pName + "*1";
        }
        else
        {
            pCost = _STRINGDATA_.GetString((uint)STRING_INDEX.POINT) + "*" + priceValue;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500),
            string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_BUYAP), pCost),
            new AlertYesNo.OnCallBack(BuyAP));
    }

    /// <summary>
    /// Same as the button handler but uses the POINTCOLLECTION_BUYAP2 prompt.
    /// </summary>
    public void OnGetAPBtn()
    {
        string pCost = string.Empty;
        _ITEMDATA_ getItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)SpecialItem.POINTCOLLECTION_AP);
        uint priceValue = GData.PlayerParams.GetSpecialProduct((uint)GData.SpecialProductID.USE_MONEY_BUY_POINTCOLLECTION_AP).uShopProductPrice;
        DB_ITEM_DATA item_data = GData.PlayerParams.FindItem((uint)SpecialItem.POINTCOLLECTION_AP);
        if (item_data != null && item_data.uNum > 0)
        {
            pCost = getItemData.pName + "*1";
        }
        else
        {
            pCost = _STRINGDATA_.GetString((uint)STRING_INDEX.POINT) + "*" + priceValue;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500),
            string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_BUYAP2), pCost),
            new AlertYesNo.OnCallBack(BuyAP));
    }

    void BuyAP()
    {
        _ITEMDATA_ getItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)SpecialItem.POINTCOLLECTION_AP);
        uint priceValue = GData.PlayerParams.GetSpecialProduct((uint)GData.SpecialProductID.USE_MONEY_BUY_POINTCOLLECTION_AP).uShopProductPrice;
        DB_ITEM_DATA item_data = GData.PlayerParams.FindItem((uint)SpecialItem.POINTCOLLECTION_AP);
        // Rechecked at confirmation: an owned AP item, or points strictly above the price, sends
        // the purchase; a balance equal to the price gets the alert.
        if ((item_data != null && item_data.uNum > 0) || ((uint)GData.PlayerParams.GetPoints() > GData.PlayerParams.GetSpecialProduct((uint)GData.SpecialProductID.USE_MONEY_BUY_POINTCOLLECTION_AP).uShopProductPrice))
        {
            NetworkTask.PostPacket(new C2M_BuyPointCollectionAP());
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)STRING_INDEX.MONEY_ISNOTENOUGH), null);
        }
    }

    void OnStartBattleBtn(UnityEngine.GameObject obj)
    {
        // m_nChosenDefTeam is -1 after SetReadyWnd until a defender button is clicked.
        if (m_nChosenDefTeam < 0 || m_nChosenDefTeam > 2)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_NOSELECTTEAM), null);
            return;
        }
        NetworkTask.PostPacket(new C2M_PointCollectionCreateBattle { selete_id = m_nChosenDefTeam });
    }

    void OnEditTeamHero(UnityEngine.GameObject obj)
    {
        EditPvPTeamObj teamObj = obj.GetComponent<EditPvPTeamObj>();
        // If the object is not a slot, IndexOf gives -1, which becomes 255 as a byte and is
        // rejected by ClickEditObj.
        ClickEditObj((byte)Array.IndexOf(m_EditTemObjs, teamObj));
    }

    void ClickEditObj(byte cPosNum)
    {
        if (cPosNum >= m_EditTemObjs.Length)
        {
            return;
        }
        this.m_cPosNum = cPosNum;
        if (m_AlertHeroSelectWnd != null)
            UnityEngine.Object.DestroyImmediate(m_AlertHeroSelectWnd.gameObject);
        BackKeys.self.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        // The selector returns the chosen heroes through GetSelectHero.
        m_AlertHeroSelectWnd = AlertHeroSelectWnd.Create(transform, new UnityEngine.Vector3(0, 0, -100), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, GetSelectHero, HeroSelectWnd.FilterType.PC_EDIT_TEAM);
    }

    void OnDefBtn(UnityEngine.GameObject obj)
    {
        // IndexOf gives -1 for an unknown object. That passes the bound check in ClickDefObj,
        // turns every background off and leaves the selection at -1.
        ClickDefObj(Array.IndexOf(m_DefBtn, obj));
    }

    void ClickDefObj(int nDefIndex)
    {
        if (nDefIndex >= m_DefBtn.Length)
        {
            return;
        }
        for (int i = 0; i < m_DefBG.Count(); i++)
        {
            if (i == nDefIndex)
            {
                m_DefBG[i].spriteName = "Def_on";
            }
            else
            {
                m_DefBG[i].spriteName = "Def_off";
            }
        }
        m_nChosenDefTeam = nDefIndex;
    }

    /// <summary>
    /// An empty or null result clears the slot. Otherwise only the first hero is used; if it
    /// already sits in another slot, that slot gets the hero this slot held. Picking slot 2's hero
    /// for slot 0 swaps the two.
    /// </summary>
    void GetSelectHero(List<DB_HERO_DATA> heroList)
    {
        if (heroList == null || heroList.Count == 0)
        {
            m_EditTemObjs[m_cPosNum].Reset();
            SetStrength();
            return;
        }
        DB_HERO_DATA exchangeHero = new DB_HERO_DATA();
        int exchangeNum = -1;
        for (int i = 0; i < m_EditTemObjs.Length; ++i)
        {
            // At the edited slot the new hero stands in, but the check below ignores that slot
            // anyway.
            DB_HERO_DATA slotHero = (i != m_cPosNum) ? m_EditTemObjs[i].m_HeroDBData : heroList[0];
            if (i != m_cPosNum && slotHero != null && slotHero.lUniqID == heroList[0].lUniqID)
            {
                exchangeHero = m_EditTemObjs[m_cPosNum].m_HeroDBData;
                exchangeNum = i;
            }
        }
        m_EditTemObjs[m_cPosNum].UpdateData(heroList[0]);
        if (exchangeNum != -1)
            m_EditTemObjs[exchangeNum].UpdateData(exchangeHero);
        SetStrength();
    }
    /// <summary>
    /// Team strength is the sum of each filled slot's strength, from a battle hero built with the
    /// player's current tech bonuses. Empty slots and heroes with uXID 0 add nothing.
    /// </summary>
    void SetStrength()
    {
        List<uint> techIDList = new List<uint>();
        foreach (KeyValuePair<uint, DB_TECH_DATA> item in GData.PlayerParams.m_TechDatas)
        {
            techIDList.Add(item.Value.uTechID);
        }
        int teamStrength = 0;
        foreach (var item in m_EditTemObjs)
        {
            if (item.m_HeroDBData == null) continue;
            if (item.m_HeroDBData.uXID == 0) continue;
            CHero heroProto = new CHero(item.m_HeroDBData, _WORKSHOPDATA_.GetTechBonus(techIDList.ToArray()), 0, BattleCalc.TeamIndex(false));
            teamStrength += CalculationsData.GetHeroStrength(heroProto.nHPMax, heroProto.nATK, heroProto.nDEF, heroProto.nLevel);
        }
        m_StrengthLabel.text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINT_COLLECTION_TEAM_STRENGTH) + teamStrength.ToString();
    }

    void SetTopThreeData(string sChampionTalk, int iMyRank)
    {
        // A rank of zero or below means unranked and is shown in red with NGUI's colour markup.
        if(iMyRank>0)
            m_MyRankLabel.text = string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.POINT_COLLECTION_MYRANKING), iMyRank);
        else
            m_MyRankLabel.text = "[ff0000]" + _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_NORANK);
        // With at least one entry the first is the champion. The portrait is placed at (-202,-519)
        // plus the hero group's centre offset, then moved to x = -1400 so the tween slides it back
        // to that x.
        if (1 <= m_RankingDatas.Count)
        {
            m_ChampionTalkLabel.text = sChampionTalk;
            m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
            m_ChampionHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_ChampionHeroData.uPicid + "/", null);
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new UnityEngine.Vector3(-202, -519, 0) + new UnityEngine.Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float fRestX = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new UnityEngine.Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z); ;
            m_ChampionHeroTween.from = new UnityEngine.Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new UnityEngine.Vector3(fRestX, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else
        {
            // With no entries the champion comes from the string table. A value other than "31013"
            // is parsed as a hero ID; otherwise hero group 31013 and a name string are used. The
            // points show "???".
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_WORD2);
            if (_STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_LIUBEI) != "31013")
            {
                m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_LIUBEI)));
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_ChampionHeroData.uPicid + "/", null);
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else
            {
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/31013/", null); ;
                m_ChampionName.text = _STRINGDATA_.GetString((uint)STRING_INDEX.HERO_NAME_XUSHAO);
            }
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new UnityEngine.Vector3(-202, -519, 0) + new UnityEngine.Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float fRestX = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new UnityEngine.Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z); ;
            m_ChampionHeroTween.from = new UnityEngine.Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new UnityEngine.Vector3(fRestX, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionPoint.text = "???";
        }
        // Ranks 2 and 3 fill the two side panels, each hidden when its rank is missing.
        if (2 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID, m_RankingDatas[1].sNameString,
            m_RankingDatas[1].sLevelString, m_RankingDatas[1].sConditionString, m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[0].gameObject.SetActive(false);
        }
        if (3 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID, m_RankingDatas[2].sNameString,
            m_RankingDatas[2].sLevelString, m_RankingDatas[2].sConditionString, m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[1].gameObject.SetActive(false);
        }
        // Marks the board as opening and blocks the full list until the champion animation
        // completes; the tween ends in ShowAllTypeCallBack.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true);
    }

    public void Init(byte type, RANKING_DATA cChampionData,string sChampionTalk)
    {
        // Kept for the rule and bonus handlers, which pick their entries by type.
        m_PointCollectionDataList = _POINTCOLLECTIONDATA_.GetPointCollectionDataByType((uint)_POINTCOLLECTIONDATA_.Type.RULE);
        // Type 0 is the edit view, type 2 the clear view; any other value returns before the title
        // and background change.
        if (type == 0)
        {
            ShowWnd(0);
            m_TotlePointLabel.text = GData.PlayerParams.m_MyPointCollectionData.iPoint.ToString();
            for (int i = 0; i < 4; i++)
            {
                string HeroID = UnityEngine.PlayerPrefs.GetString("PointCollection" + i);
                // A missing or "0" value, or a hero the player no longer has, leaves the slot
                // empty.
                if (HeroID == string.Empty || HeroID == "0")
                {
                    m_EditTemObjs[i].Reset();
                    continue;
                }
                DB_HERO_DATA savedHero = GData.PlayerParams.GetHeroDataBylUniqID(Convert.ToInt64(HeroID));
                if (savedHero == null)
                {
                    m_EditTemObjs[i].Reset();
                    continue;
                }
                m_EditTemObjs[i].UpdateData(savedHero);
            }
            SetStrength();
        }
        else if (type == 2)
        {
            ShowWnd(2);
            m_BannerObj.transform.localPosition = new  UnityEngine.Vector3(0,86, -10);
            // A zero lPlayerID means there is no champion, and the fallback from the string table
            // is used as in SetTopThreeData.
            if (cChampionData.lPlayerID != 0)
            {
                m_ClearTalkLabel.text = sChampionTalk;
                m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(cChampionData.uMainHeroID);
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ClearHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_ChampionHeroData.uPicid + "/", null);
                m_ClearName.text = cChampionData.sNameString;
                m_ClearPoint.text = cChampionData.sConditionValueString;
            }
            else
            {
                m_ClearTalkLabel.text = _STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_WORD);
                if (_STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_LIUBEI) != "31013")
                {
                    m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString((uint)STRING_INDEX.CHAMPION_LIUBEI)));
                    m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                    m_ChampionHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_ChampionHeroData.uPicid + "/", null);
                    m_ClearHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + m_ChampionHeroData.uPicid + "/", null);
                    m_ClearName.text = m_ChampionHeroData.pName;
                }
                else
                {
                    m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(31013);
                    m_ChampionHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/31013/", null); ;
                    m_ClearName.text = _STRINGDATA_.GetString((uint)STRING_INDEX.HERO_NAME_XUSHAO);
                    m_ClearHeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/31013/", null); 
                }
                m_ClearPoint.text = "???";
            }
            m_ClearHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // The clear portrait sits at (132,-773) plus the group's centre offset, starts at x =
            // 370 and tweens back. The small picture is lowered by the group's nOffsetY plus 68.
            m_ClearHeroPic.transform.localPosition = new UnityEngine.Vector3(132, -773, -5) + new UnityEngine.Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            m_ClearPicSprite.transform.localPosition = new UnityEngine.Vector3(0, -m_ChampionHeroGroupData.nOffsetY - 68, -3);
            m_ClearPicSprite.LoadAndSetIconEx(m_ChampionHeroGroupData.uSDPicID + "w-00", m_ChampionHeroGroupData.pPicPath, "ResDATA/MERC_PIC/" + m_ChampionHeroGroupData.pPicPath + "/", false, true);
            float fRestX = m_ClearHeroPic.transform.localPosition.x;
            m_ClearHeroPic.transform.localPosition = new UnityEngine.Vector3(370, m_ClearHeroPic.transform.localPosition.y, -5); ;
            m_ClearHeroTween.from = new UnityEngine.Vector3(370, m_ClearHeroPic.transform.localPosition.y, -5);
            m_ClearHeroTween.to = new UnityEngine.Vector3(fRestX, m_ClearHeroPic.transform.localPosition.y, -5);
            m_ClearPaperTween.Play(true);
            m_ClearHeroTween.Play(true);
        }
        else
        {
            return;
        }
        MainScreen.self.ChangeTitleAndBg((uint)MainScreen.TitleType.POINTACTION_TITLE, "MapTitleBG", "mainscreen_bg", "ui01");
    }
    public byte GetPosNum()
    {
        return m_cPosNum;
    }

    /// <summary>
    /// One entry per slot in slot order, empty slots included.
    /// </summary>
    public List<long> GetSelectedHeroUID()
    {
        List<long> heroUIDs = new List<long>();
        for (int i = 0; i < m_EditTemObjs.Length; ++i)
        {
            heroUIDs.Add(m_EditTemObjs[i].GetHeroUID());
        }
        return heroUIDs;
    }

    /// <summary>
    /// 0 is edit, 1 is ready and 2 is clear. Each view closes the popup overlay; other values
    /// change nothing.
    /// </summary>
    public void ShowWnd(byte type)
    {
        switch (type)
        {
            case 0:
                m_MainEditWnd.SetActive(true);
                m_StrengthObj.SetActive(true);
                m_BannerObj.SetActive(true);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(false);
                m_ClearMainWnd.SetActive(false);
                break;
            case 1:
                m_MainEditWnd.SetActive(false);                
                m_StrengthObj.SetActive(true);
                m_BannerObj.SetActive(false);
                m_BtnPipes.SetActive(false);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(true);
                m_ClearMainWnd.SetActive(false);
                break;
            case 2:
                m_MainEditWnd.SetActive(false);
                m_StrengthObj.SetActive(false);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(false);
                m_ClearMainWnd.SetActive(true);
                m_BannerObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Opens the board on the top-three view. The level and condition strings are changed in place
    /// on the passed entries, and the list itself is kept, not copied.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas,string sChampionTalk, int iMyRank)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        foreach (var item in lRankingDatas)
        {
            item.sLevelString = _STRINGDATA_.GetString((uint)STRING_INDEX.LEVEL) + item.sLevelString;
            item.sConditionString = _STRINGDATA_.GetString((uint)STRING_INDEX.RANKING_POINT);
        }
        m_RankingDatas = lRankingDatas;
        SetTopThreeData(sChampionTalk, iMyRank);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RANKING);
    }

    /// <summary>
    /// When the popup opens on the ranking board, this starts the champion portrait and paper
    /// tweens. When it closes, the champion tweens are reset so the next opening replays them from
    /// the start.
    /// </summary>
    public void ShowAllTypeCallBack()
    {
        if (m_RankingBoardTypeWnd.activeSelf)
        {
            if (m_IsRankingBoardOpen)
            {
                m_ChampionHeroTween.Play(true);
                m_ChampionPaperTween.Play(true);
            }
            else
            {
                m_ChampionHeroTween.Reset();
                m_ChampionPaperTween.Reset();
                m_ChampionWordTweenP.Reset();
                m_ChampionWordTweenA.Reset();
                m_ChampionWordTweenS.Reset();
                m_ChampionTalkLTween.Reset();
                m_ChampionTalkSTween.Reset();
            }
        }
    }

    /// <summary>
    /// Next step of the champion animation: the word tweens, followed by ChampionWordTweenCallBack
    /// and then the talk tweens.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }
    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// Final step; re-enables the full ranking list button.
    /// </summary>
    public void ChampionTalkTweenCallBack()
    {
        m_IsRankingBoardOpenFinish = true;
    }

    /// <summary>
    /// Clears the opening flag before the reverse tween so ShowAllTypeCallBack resets instead of
    /// replaying.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);
    }

    public void CloseAllRankingWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }

    /// <summary>
    /// Shows the ready view for three defender teams, clears the selection and refreshes the win
    /// count. At 10 or more wins the count also pulses. defHero must hold at least three teams.
    /// </summary>
    public void SetReadyWnd(DB_POINT_COLLECTION_HERO[] defHero)
    {
        ShowWnd(1);
        m_nChosenDefTeam = -1;
        foreach (var item in m_DefBG)
        {
            item.spriteName = "Def_off";
        }
        if (GData.PlayerParams.m_MyPointCollectionData.iWinCount > 0)
        {
            m_WinCountObj.SetActive(true);
            m_WinCountLabel.text = string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_WINCOUNT), GData.PlayerParams.m_MyPointCollectionData.iWinCount);
            if (GData.PlayerParams.m_MyPointCollectionData.iWinCount >= 10)
            {
                m_WinCountTweenA.Play(true);
                m_WinCountTweenS.Play(true);
            }
        }
        else
        {
            m_WinCountObj.SetActive(false);
        }
        _HERODATA_ heroData = null;
        _HEROGROUPDATA_ heroGroupData = null;
        for (int i = 0; i < 3; i++)
        {
            // Each team's reward comes from its strength, the current win count and the team
            // index.
            m_DefPointLabel[i].text = _STRINGDATA_.GetString((uint)STRING_INDEX.ACCUMULATE_POINT) + CalculationsData.GetPointCollectionReward(defHero[i].iStrength,
                GData.PlayerParams.m_MyPointCollectionData.iWinCount, i);
            m_DefStrengthLabel[i].text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_LEVEL) + defHero[i].iStrength; 
            // Hero j of a team comes from the UF, UB, DF and DB fields in that order. A hero or
            // group not found leaves that face and rank icon as they were.
            for (int j = 0; j < 4; j++)
            {
                if (j == 0)
                {
                    heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(defHero[i].cHeroData_UF.uXID);
                    m_ShowDefenderLvLabel[i * 4 + j].text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_LEVEL) + defHero[i].cHeroData_UF.nLevel;
                }
                if (j == 1)
                {
                    heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(defHero[i].cHeroData_UB.uXID);
                    m_ShowDefenderLvLabel[i * 4 + j].text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_LEVEL) + defHero[i].cHeroData_UB.nLevel;
                }
                if (j == 2)
                {
                    heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(defHero[i].cHeroData_DF.uXID);
                    m_ShowDefenderLvLabel[i * 4 + j].text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_LEVEL) + defHero[i].cHeroData_DF.nLevel;
                }
                if (j == 3)
                {
                    heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(defHero[i].cHeroData_DB.uXID);
                    m_ShowDefenderLvLabel[i * 4 + j].text = _STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_LEVEL) + defHero[i].cHeroData_DB.nLevel;
                }
                if (heroData == null) continue;
                heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
                if (heroGroupData == null) continue;
                m_ShowDefenderHeroFace[i * 4 + j].transform.localPosition = new UnityEngine.Vector3(0, -heroGroupData.nOffsetY - 68, -3);
                m_ShowDefenderHeroFace[i * 4 + j].LoadAndSetIconEx(heroGroupData.uSDPicID + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", false, true);
                m_ShowDefenderRankSprite[i * 4 + j].spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
            }
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_READY);
    }
    public void ClearPaperCallBack()
    {
        m_ClearTalkLTween.Play(true);
        m_ClearTalkSTween.Play(true);
    }


    /// <summary>
    /// Re-reads uGetFlag after a claim and marks each item using its m_ReturnValue as the bit
    /// index, the tier index it was created with. Then it announces the received item by name.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint item_id)
    {
        foreach (var item in m_PointCollectionItemList)
        {
            uint getFlag = Convert.ToUInt32(Math.Pow(2, item.m_ReturnValue));
            item.m_IsGetItemPic.SetActive((GData.PlayerParams.m_MyPointCollectionData.uGetFlag & getFlag) != 0);
        }
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item_id);
        AlertWnd.Create(GData.m_MainPanel.transform, new UnityEngine.Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString((uint)STRING_INDEX.POINTCOLLECTION_GETITEM), itemData.pName), null);
    }
}
