/*
 * Lets the player spend refine items and gold to upgrade one of a hero's two equipment slots. Init
 * or UpdateData loads the hero record and slot, fills the equipment panel with its stat lights,
 * then ResetSmithItems lists the usable refine items. Each change to a selected count reruns
 * SetPriceAndOdds, which asks CalculationsData.SmithEquip for the gold cost and success rate. The
 * two lid sprites open and close through one coroutine, and the money button asks for confirmation
 * before ClickYes posts a C2M_SmithEquip2 packet with the chosen items and counts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>
/// 逆鳞升级窗口接口
/// </summary>
public class EquipUpgradeWnd2 : GeneralWnd<EquipUpgradeWnd2>
{
    const int MAX_SELECT_NUM = 10;

    [SerializeField]
    public UILabel m_UpgradeEquipSpend;          //升级装备消费所需金币数值
    [SerializeField]
    public UISprite m_SuccessOddsPic;            //成功率图片

    [SerializeField]
    public UISprite m_HeroEquipPic;              //英雄装备图标
    [SerializeField]
    public UISprite m_HeroEquipType;             //英雄装备类型
    [SerializeField]
    public UILabel m_HeroEquipName;              //英雄装备名称
    [SerializeField]
    public UILabel m_HeroEquipRank;              //英雄装备品阶
    [SerializeField]
    public Transform[] m_HeroEquipStatusArea;    //英雄装备力 （0-攻击力，1-防御力，2-生命力，3-暴击力）                               
    [SerializeField]
    public UIGrid[] m_HeroEquipStatusAreaGrid;   //英雄装备力 （0-攻击力，1-防御力，2-生命力，3-暴击力）  

    [SerializeField]
    public UILabel m_SuccessOdds;                //成功率

    /// <summary>
    /// Local positions of the left and right lid sprites when open and when closed. Closed puts the
    /// left lid at x = 54 and the right at x = -54, and the opening animation overshoots each open
    /// x by 7 units outward before settling.
    /// </summary>
    Vector3 m_TheEightLLocPos_Open = new Vector3(-259f, 186f, -50f);
    Vector3 m_TheEightLLocPos_Close = new Vector3(54f, 186f, -50f);
    Vector3 m_TheEightRLocPos_Open = new Vector3(259f, 186f, -50f);
    Vector3 m_TheEightRLocPos_Close = new Vector3(-54f, 186f, -50f);
    [SerializeField]
    public GameObject[] m_Section;
    [SerializeField]
    public UIPanel m_SectionPanel;

    [SerializeField]
    public UISprite m_TheEightL;
    [SerializeField]
    public UISprite m_TheEightR;
    [SerializeField]
    public GameObject[] m_SteamObjs;

    /// <summary>
    /// Tweeners added during the opening steam effect, kept so RemoveTweener can destroy them when
    /// the animation ends or the window is disabled.
    /// </summary>
    List<UITweener> m_GC_Tweener = new List<UITweener>();

    [SerializeField]
    public UIImageButton m_MoneyBtn;             //消费金币按钮
    /// <summary>
    /// Gold cost from the last successful SetPriceAndOdds call, shown again in the confirmation
    /// message.
    /// </summary>
    int m_nMoneyPrice;
    /// <summary>
    /// Current confirmation dialog; it is destroyed before a new one is made, so repeated clicks do
    /// not stack dialogs from this window.
    /// </summary>
    AlertYesNo m_AlertYesNoWnd;

    DB_HERO_DATA m_HeroDBData;
    _EQUIPDATA_ m_EquipData;

    /// <summary>
    /// Slot being upgraded, compared against EquipWnd.EquipType and sent unchanged in the upgrade
    /// packet.
    /// </summary>
    private byte m_cEquipType;

    /// <summary>
    /// Clip rectangle of the section panel in NGUI form (x, y centre, z width, w height); the
    /// animation changes only the width.
    /// </summary>
    Vector4 m_clipRange = new Vector4(0f, 0f, 720f, 530f);

    /// <summary>
    /// Set while the open or close coroutine runs; OnClickTheEight ignores clicks while it is true.
    /// </summary>
    bool m_bPlayingAnim = false;
    /// <summary>
    /// Whether the lids are open; only SwitchPot writes it, so it changes at the end of an
    /// animation, not at its start.
    /// </summary>
    bool m_bPotOpen = false;

    /// <summary>
    /// The lids and money button get their handlers with +=, while plus and minus use =, which
    /// replaces any handler already on those buttons. Start then plays the opening animation, which
    /// shows an alert instead if no refine item was listed.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_TheEightL.gameObject).onClick += OnClickTheEight;
        UIEventListener.Get(m_TheEightR.gameObject).onClick += OnClickTheEight;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_MoneyBtn.gameObject).onClick += OnClickMoneyBtn;

        OpenTheEight();
    }

    public void OnEnable()
    {
        // Each time the window is enabled it resets the main screen's title and background to this
        // window's values.
        MainScreen.self.ChangeTitleAndBg(1102, "mainscreen_title_blue", string.Empty, string.Empty);
    }

    private void OnDisable()
    {
        // Destroys leftover tweeners so a half-played steam effect does not keep its components on
        // the steam objects.
        RemoveTweener();
    }


    /// <summary>
    /// A null hero shows an error message and returns to the main window without touching the
    /// display. Otherwise the odds picture is chosen by region, the window is activated, the data
    /// is loaded, and SwitchPot(false) snaps the lids shut with no animation.
    /// </summary>
    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        if (null == heroDBData)
        {
            GData.ShowMsgAndOpenMainWnd(_STRINGDATA_.GetString(5323) + ":EquipUpgradeWnd2");
            return;
        }

        {
            if (GData.CheckCountry_JP() == true)
            {
                m_SuccessOddsPic.LoadAndSetIconExbyAtlas("Equip_SuccessOdds_JP", "uiWordForJP");
            }
            else if (GData.CheckCountry_TI() == true)
            {
                m_SuccessOddsPic.LoadAndSetIconExbyAtlas("SuccessOdds_ti", "uiWordForTI");
            }
            else
            {
                m_SuccessOddsPic.LoadAndSetIconExbyAtlas("Equip_SuccessOdds", "ui04");
            }
        }

        if (false == gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // 窗口数据
        UpdateData(heroDBData, equipType);

        SwitchPot(false);
    }

    /// <summary>
    /// Caches the hero and slot, then reads the equipment record from the hero's weapon or armor
    /// ID. The attack, defence, HP and crit reinforcement values come from the W or A fields that
    /// match the slot.
    /// </summary>
    public void UpdateData(DB_HERO_DATA heroDBData, byte equipType)
    {
        if (null == heroDBData)
        {
            GData.ShowMsgAndOpenMainWnd(_STRINGDATA_.GetString(5323) + ":EquipUpgradeWnd2:UpdateData");
            return;
        }

        m_HeroDBData = heroDBData;
        m_cEquipType = equipType;

        if (equipType == (byte)EquipWnd.EquipType.WEAPON)
            m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uWeapon);
        else if (equipType == (byte)EquipWnd.EquipType.ARMOR)
            m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uArmor);

        // 英雄装备图标
        m_HeroEquipName.text = m_EquipData.pName;
        m_HeroEquipRank.text = m_EquipData.cRank.ToString();
        m_HeroEquipPic.LoadAndSetIconExbyItemIcon(m_EquipData.pIcon, m_EquipData.pPath);
        // Sets the class icon from the equipment attribute; any other value leaves the previous
        // icon in place.
        switch (m_EquipData.cAttrib)
        {
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            case (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
            default:
                break;
        }

        uint uATK = equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWReinATK : heroDBData.uAReinATK;
        uint uDEF = equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWReinDEF : heroDBData.uAReinDEF;
        uint uHP = equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWReinHP : heroDBData.uAReinHP;
        uint uCRIT = equipType == (byte)EquipWnd.EquipType.WEAPON ? heroDBData.uWReinCRIT : heroDBData.uAReinCRIT;

        // 包裹子对象
        for (int i = 0; i < m_HeroEquipStatusArea.Length; ++i)
        {
            // All four stat areas are cleared the same way, and indexes above 3 are skipped.
            switch (i)
            {
                case 0:
                    for (int j = 0; j < m_HeroEquipStatusArea[i].gameObject.transform.childCount; j++)
                    {
                        GameObject.Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    // Destroy only takes effect at the end of the frame, so DetachChildren empties
                    // the area at once; without it the old lights would still be counted when the
                    // grid repositions below.
                    m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                    break;

                case 1:
                    for (int j = 0; j < m_HeroEquipStatusArea[i].gameObject.transform.childCount; j++)
                    {
                        GameObject.Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                    break;

                case 2:
                    for (int j = 0; j < m_HeroEquipStatusArea[i].gameObject.transform.childCount; j++)
                    {
                        GameObject.Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                    break;

                case 3:
                    for (int j = 0; j < m_HeroEquipStatusArea[i].gameObject.transform.childCount; j++)
                    {
                        GameObject.Destroy(m_HeroEquipStatusArea[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_HeroEquipStatusArea[i].gameObject.transform.DetachChildren();
                    break;

                default:
                    break;
            }
        }

        // Each stat area gets one StatusLight per capacity slot, passing the current reinforcement
        // value and the slot index; with uATKCap 5, five lights are made with j from 0 to 4. The
        // grid array is indexed by the same i, so it needs at least as many elements as the status
        // area array.
        for (int i = 0; i < m_HeroEquipStatusArea.Length; ++i)
        {
            switch (i)
            {
                case 0:
                    for (uint j = 0; j < m_EquipData.uATKCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], uATK, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;

                case 1:
                    for (uint j = 0; j < m_EquipData.uDEFCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], uDEF, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;

                case 2:
                    for (uint j = 0; j < m_EquipData.uHPCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], uHP, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;

                case 3:
                    for (uint j = 0; j < m_EquipData.uCRITCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], uCRIT, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;

                default:
                    break;
            }
        }

        // 道具列表
        ResetSmithItems();
    }

    /// <summary>
    /// Rebuilds the material list from the player's items, keeping only refine items with a
    /// positive nSPVal. It then selects the first row, shows or hides the scroll arrows and
    /// refreshes cost and odds.
    /// </summary>
    private void ResetSmithItems()
    {
        m_ItemObjs.Clear();

        // Children are removed with DestroyImmediate from the last index down, because each
        // removal shrinks childCount at once.
        for (int i = m_Grid.transform.childCount - 1; i >= 0; --i)
        {
            GameObject.DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
        }

        // Keyed by a value built below, so items whose refine type matches the equipment attribute
        // sort ahead of the rest.
        SortedList<long, DB_ITEM_DATA> itemDatas = new SortedList<long, DB_ITEM_DATA>();

        foreach (DB_ITEM_DATA itemDBData in GData.PlayerParams.m_ItemDatas.Values)
        {
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemDBData.uXID);
            if (null == itemData || itemData.nSPVal <= 0) continue;

            
            // 逆鳞道具类型跟配方属性相符而且相等才可以作为炼制材料
            long lsortid = 0;
            // A matching item is keyed by its unique ID, a non-matching one by that ID plus 10^17.
            // For attack equipment with REFINE_A item 40 and REFINE_D item 7, the keys are 40 and
            // 100000000000000007, so item 40 is listed first. Any other item type is skipped by
            // continue.
            switch (itemData.cType)
            {
                case (byte)_ITEMDATA_.ITEM_TYPE.REFINE_A:
                    if (m_EquipData.cAttrib == (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK)
                        lsortid = itemDBData.lUniqID;
                    else
                        lsortid = itemDBData.lUniqID + 100000000000000000;
                    break;

                case (byte)_ITEMDATA_.ITEM_TYPE.REFINE_D:
                    if (m_EquipData.cAttrib == (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE)
                        lsortid = itemDBData.lUniqID;
                    else
                        lsortid = itemDBData.lUniqID + 100000000000000000;
                    break;

                case (byte)_ITEMDATA_.ITEM_TYPE.REFINE_M:
                    if (m_EquipData.cAttrib == (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC)
                        lsortid = itemDBData.lUniqID;
                    else
                        lsortid = itemDBData.lUniqID + 100000000000000000;
                    break;

                default:
                    continue;
            }

            // SortedList.Add throws if the key is already present.
            itemDatas.Add(lsortid, itemDBData);
        }
       
        if (itemDatas.Count > 0)
        {
            foreach(KeyValuePair<long, DB_ITEM_DATA> kvp in itemDatas)
            {
                // The row name separates the two groups: item 5 with unique ID 42 becomes "_5_42"
                // when it matches the attribute and "5_42" when it does not.
                string strKey = kvp.Key >= 100000000000000000 ? kvp.Value.uXID.ToString() + "_" + kvp.Value.lUniqID.ToString() : "_" + kvp.Value.uXID.ToString() + "_" + kvp.Value.lUniqID.ToString();
                
                ItemObj item = ItemObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), kvp.Value, ClickItem, null);
                // Every row starts with nothing selected; counts change only through PlusNum and
                // MinusNum.
                item.SelectNum(0);
                item.name = strKey;
                m_ItemObjs.Add(strKey, item);
                // Adds a UIDragPanelContents only when the row lacks one, so dragging on a row
                // scrolls the list.
                if (item.gameObject.GetComponent<UIDragPanelContents>() == null)
                {
                    item.gameObject.AddComponent<UIDragPanelContents>();
                }
            }
        }

        // 首个道具选中状态
        if (m_ItemObjs.Count > 0)
        {
            // Selecting the first entry fills the detail panel; with no items the panel keeps what
            // it showed before.
            ClickItem(m_ItemObjs.First().Value);
            m_Grid.repositionNow = true;
        }
        // Scroll arrows appear only when more than 8 rows exist.
        m_TopArrowSignObj.SetActive(m_ItemObjs.Count>8);
        m_BottomArrowSignObj.SetActive(m_ItemObjs.Count > 8);


        // 消费及成功率 
        SetPriceAndOdds();
    }
    
    #region 花费及成功率
    /// <summary>
    /// Passes every listed item with its selected count, zeros included, to
    /// CalculationsData.SmithEquip. If that call returns false, the labels and m_nMoneyPrice keep
    /// their previous values. Odds arrive as a fraction and are truncated to a whole percent, so
    /// 0.456 shows as "45%".
    /// </summary>
    private void SetPriceAndOdds()
    {
        Dictionary<DB_ITEM_DATA, int> useItems = new Dictionary<DB_ITEM_DATA, int>();
        foreach (ItemObj itemObj in m_ItemObjs.Values)
        {
            useItems.Add(itemObj.m_ItemDBData, itemObj.GetSelectNum());
        }

        int nPrice = 0;
        float fOdds = 0;
        int nExp = 0;
        List<_EQUIPDATA_.EffectType> outImprovedAttrList;
        if (!CalculationsData.SmithEquip(m_cEquipType, m_HeroDBData, useItems, out nPrice, out fOdds, out nExp, out outImprovedAttrList))
            return;

        m_nMoneyPrice = nPrice;
        m_UpgradeEquipSpend.text = _STRINGDATA_.GetString(101) + m_nMoneyPrice; //消费金币总值
        m_SuccessOdds.text = (int)(fOdds * 100) + "%";

    }
    #endregion

    #region 动画
    /// <summary>
    /// Snaps the lids and panel to the final open or closed state without animation and records it
    /// in m_bPotOpen. Opening also restores the full clip range and shows m_Section[1]; closing
    /// hides m_Section[1] and leaves the clip range unchanged.
    /// </summary>
    void SwitchPot(bool bOpen)
    {
        m_bPotOpen = bOpen;
        if (m_bPotOpen)
        {
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;
            m_SectionPanel.clipRange = m_clipRange;
            if (false == m_Section[1].gameObject.activeSelf)
            {
                m_Section[1].gameObject.SetActive(true);
            }
        }
        else
        {
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Close;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Close;
            if (m_Section[1].gameObject.activeSelf)
            {
                m_Section[1].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A click on either lid only opens the lids; closing goes through CloseTheEight.
    /// </summary>
    void OnClickTheEight(GameObject go)
    {
        if (m_bPlayingAnim) return;

        OpenTheEight();
    }

    /// <summary>
    /// Starts the close animation only when the lids are open.
    /// </summary>
    public void CloseTheEight()
    {
        if (!m_bPotOpen) return;

        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(false));
    }

    public void OpenTheEight()
    {
        // With no refine items listed, it shows an alert whose callback is
        // BackKeys.self.PlayBackFunc, and the lids stay shut.
        if (m_ItemObjs.Count <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3852), BackKeys.self.PlayBackFunc);
            return;
        }
        if (m_bPotOpen) return;

        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(true));
    }

    /// <summary>
    /// Plays the open sound and hides every steam object first. Opening runs the steam puffs,
    /// slides the lids past the open position while widening the clip, then settles them back.
    /// Closing slides the lids shut while narrowing the clip and resets the odds text. Both paths
    /// end with SwitchPot, clear m_bPlayingAnim and destroy the tweeners.
    /// </summary>
    IEnumerator OnClickTheEightCo(bool bOpen)
    {
        GData.soundManager.PlaySound("facilitie_open", "ResDATA/SOUND", false);

        foreach (GameObject go in m_SteamObjs)
        {
            go.SetActive(false);
        }

        if (bOpen)
        {
            m_SteamObjs[0].SetActive(true);
            m_SteamObjs[1].SetActive(true);

            // Opening uses steam objects 0 to 3, so m_SteamObjs needs at least four entries. Each
            // puff moves 300 units outward and 300 up and fades out over 1 second, and grows from
            // half size over 1.5 seconds.
            for (int i = 0; i < 4; ++i)
            {
                m_SteamObjs[i].SetActive(true);

                TweenPosition TP_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenPosition>();
                TweenAlpha TA_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenAlpha>();
                TweenScale TS_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenScale>();

                TP_Obj.duration = 1f;

                TA_Obj.from = 1f;
                TA_Obj.to = 0f;
                TA_Obj.duration = 1f;

                TS_Obj.from = new Vector3(0.5f, 0.5f, 1f);
                TS_Obj.duration = 1.5f;

                if (i == 0)
                {
                    TP_Obj.from = new Vector3(-200f, 140f, 0f);
                    TP_Obj.to = new Vector3(-500f, 440f, 0f);
                    TS_Obj.to = new Vector3(4f, 6f, 4f);
                }                
                else if (i == 1)
                {
                    TP_Obj.from = new Vector3(200f, 140f, 0f);
                    TP_Obj.to = new Vector3(500f, 440f, 0f);
                    TS_Obj.to = new Vector3(4f, 6f, 4f);
                }
                else if (i == 2)
                {
                    TP_Obj.from = new Vector3(-180f, 140f, -1f);
                    TP_Obj.to = new Vector3(-480f, 440f, -1f);
                    TS_Obj.to = new Vector3(4f, 4f, 4f);
                }
                else if (i == 3)
                {
                    TP_Obj.from = new Vector3(180f, 140f, -1f);
                    TP_Obj.to = new Vector3(480f, 440f, -1f);
                    TS_Obj.to = new Vector3(4f, 4f, 4f);
                }

                m_SteamObjs[i].transform.localPosition = TP_Obj.from;

                m_GC_Tweener.Add(TP_Obj);
                m_GC_Tweener.Add(TA_Obj);
                m_GC_Tweener.Add(TS_Obj);

                // The pause after indexes 1 and 3 starts the puffs in pairs: 0 and 1 together,
                // then 2 and 3 about 0.1 seconds later.
                if (i % 2 == 1)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            yield return new WaitForSeconds(0.2f);

            m_Section[1].gameObject.SetActive(true);
            float fStartTime = Time.time;
            const float fPlayTime = 0.2f;
            // Over 0.2 seconds the lids move from closed to 7 units beyond open, while the clip
            // width grows from almost zero to 720. Vector3.Lerp clamps t; at t = 0.5 the left
            // lid's x is 54 + (-266 - 54) * 0.5 = -106.
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Close,
                    m_TheEightLLocPos_Open + new Vector3(-7f, 0, 0), t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Close,
                    m_TheEightRLocPos_Open + new Vector3(7f, 0, 0), t);
                m_SectionPanel.clipRange = Vector4.Lerp(new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), m_clipRange, t);

                yield return null;
            }

            // The loop can end before t reaches 1, so the full clip range is assigned explicitly.
            m_SectionPanel.clipRange = m_clipRange;

            fStartTime = Time.time;
            const float fPlayTime2 = 0.1f;
            // A second 0.1 second step eases the lids back 7 units from the overshoot to the open
            // position, which is then assigned exactly after the loop.
            while (fStartTime + fPlayTime2 > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime2;
                m_TheEightL.transform.localPosition = Vector3.Lerp(
                    m_TheEightLLocPos_Open + new Vector3(-7f, 0, 0), m_TheEightLLocPos_Open, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(
                    m_TheEightRLocPos_Open + new Vector3(7f, 0, 0), m_TheEightRLocPos_Open, t);

                yield return null;
            }

            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;

            // Keeps m_bPlayingAnim set for another 0.4 seconds after the lids stop.
            yield return new WaitForSeconds(0.4f);
        }
        else
        {
            float fStartTime = Time.time;
            const float fPlayTime = 0.2f;
            // Closing starts from the overshoot position, 7 units past open, rather than from the
            // open position itself, and narrows the clip width toward almost zero.
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(
                    m_TheEightLLocPos_Open + new Vector3(-7f, 0, 0), m_TheEightLLocPos_Close, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(
                    m_TheEightRLocPos_Open + new Vector3(7f, 0, 0), m_TheEightRLocPos_Close, t);

                m_SectionPanel.clipRange = Vector4.Lerp(m_clipRange, new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), t);
                yield return null;
            }

            // 概率归0
            m_SuccessOdds.text = "0%";
        }

        // Snaps to the exact final state, since the time-based loops may stop short of t = 1.
        SwitchPot(bOpen);

        m_bPlayingAnim = false;

        RemoveTweener();
    }

    void RemoveTweener()
    {
        // Unity's overloaded null check treats destroyed components as null, so tweeners destroyed
        // earlier are skipped.
        foreach (UITweener UT_Obj in m_GC_Tweener)
        {
            if (UT_Obj != null)
            {
                Destroy(UT_Obj);
            }
        }
    }
    #endregion

    /// <summary>
    /// Does nothing unless at least one listed item has a selected count above zero. String 1270 is
    /// filled with the cost and the currency name, with the currency passed first for Japan and the
    /// amount passed first elsewhere.
    /// </summary>
    void OnClickMoneyBtn(object obj)
    {
        bool bHaveItem = false;
        foreach (ItemObj itemObj in m_ItemObjs.Values)
        {
            if (itemObj.GetSelectNum() > 0)
            {
                bHaveItem = true;
                break;
            }
        }
        if (!bHaveItem) return;

        if (m_AlertYesNoWnd != null)
        {
            Destroy(m_AlertYesNoWnd.gameObject);
        }
        string strMsg;
        if (GData.CheckCountry_JP() == true)
        {
            strMsg = string.Format(_STRINGDATA_.GetString(1270),
                 _STRINGDATA_.GetString(101), m_nMoneyPrice);
        }
        else
        {
            strMsg = string.Format(_STRINGDATA_.GetString(1270),
                m_nMoneyPrice, _STRINGDATA_.GetString(101));
        }
        m_AlertYesNoWnd = AlertYesNo.Create(transform, new Vector3(0f, 0f, -1300f), strMsg, ClickYes);
    }

    /// <summary>
    /// Sends the hero's unique ID, the slot, and two parallel arrays holding item unique IDs and
    /// selected counts for rows with a count above zero. A Dictionary enumerates Keys and Values in
    /// the same order, so index i refers to the same item in both, e.g. IDs {40, 7} with counts {3,
    /// 1}.
    /// </summary>
    void ClickYes()
    {
        C2M_SmithEquip2 smithEquipData = new C2M_SmithEquip2();
        smithEquipData.lHeroUID = m_HeroDBData.lUniqID;
        smithEquipData.cEquipType = m_cEquipType;
        Dictionary<long, int> lUpgradeItemUIDsData = new Dictionary<long, int>();
        foreach (ItemObj itemObj in m_ItemObjs.Values)
        {
            int selectNum = itemObj.GetSelectNum();
            if (selectNum > 0)
            {
                lUpgradeItemUIDsData.Add(itemObj.m_ItemDBData.lUniqID, selectNum);
            }
        }
        smithEquipData.lUpgradeItemUIDs = lUpgradeItemUIDsData.Keys.ToArray();
        smithEquipData.nUpgradeItemCounts = lUpgradeItemUIDsData.Values.ToArray();

        NetworkTask.PostPacket(smithEquipData);
        GData.soundManager.PlaySound("facilitie_close", "ResDATA/SOUND", false);
    }

    /// <summary>
    /// Listed rows keyed by the name string built in ResetSmithItems; the dictionary is rebuilt
    /// whenever the list resets.
    /// </summary>
    private Dictionary<string, ItemObj> m_ItemObjs = new Dictionary<string, ItemObj>();
    /// <summary>
    /// Row shown in the detail panel; PlusNum and MinusNum adjust its count.
    /// </summary>
    private ItemObj m_SelectedItem;
    private ItemObj m_Target;

    /// <summary>
    /// Deselects the previous row before selecting the new one, then shows the item's icon, rank
    /// and count. The slider gets count + 1 steps when the count is positive and 0 otherwise, and
    /// its value is count divided by the owned amount; 3 selected of 10 owned gives 4 steps and a
    /// value of 0.3.
    /// </summary>
    private void ClickItem(ItemObj Obj)
    {
        if (m_SelectedItem != null)
            m_SelectedItem.CancelSelect();

        m_SelectedItem = Obj;

        if (m_SelectedItem == null)
            return;

        m_SelectedItem.Select();

        m_Icon.LoadAndSetIconExbyItemIcon(m_SelectedItem.m_ItemData.pIcon, m_SelectedItem.m_ItemData.pPath);
        m_ItemRank.text = m_SelectedItem.m_ItemData.cRank.ToString();

        int nNum = m_SelectedItem.GetSelectNum();

        m_UseNum.text = nNum.ToString();
        m_Slider.numberOfSteps = nNum > 0 ? nNum + 1 : 0;
        m_Slider.sliderValue = (float)nNum / m_SelectedItem.m_ItemDBData.uNum;
    }

    public GameObject m_TopArrowSignObj;
    public GameObject m_BottomArrowSignObj;
    public UIGrid m_Grid;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public UISprite m_Icon;
    public UILabel m_ItemRank;
    public UISlider m_Slider;
    public UILabel m_UseNum;

    /// <summary>
    /// Raises the selected row's count by one, up to the number owned, then updates the label and
    /// slider and recomputes cost and odds. At the limit nothing changes.
    /// </summary>
    public void PlusNum(GameObject Obj)
    {
        if (m_SelectedItem == null)
            return;

        int CurNum = m_SelectedItem.GetSelectNum();
        int MaxNum = (int)m_SelectedItem.m_ItemDBData.uNum;

        if (CurNum >= MaxNum)
            return;

        ++CurNum;

        m_UseNum.text = CurNum.ToString();
        m_Slider.sliderValue = (float)CurNum / MaxNum;
        m_SelectedItem.SelectNum(CurNum);

        SetPriceAndOdds();
    }

    /// <summary>
    /// Lowers the count by one and stops at zero, with the same updates as PlusNum.
    /// </summary>
    public void MinusNum(GameObject Obj)
    {
        if (m_SelectedItem == null)
            return;

        int CurNum = m_SelectedItem.GetSelectNum();
        int MaxNum = (int)m_SelectedItem.m_ItemDBData.uNum;

        if (CurNum <= 0)
            return;

        --CurNum;

        m_UseNum.text = CurNum.ToString();
        m_Slider.sliderValue = (float)CurNum / MaxNum;
        m_SelectedItem.SelectNum(CurNum);

        SetPriceAndOdds();
    }
}
