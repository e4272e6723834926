/*
 * Runs the popup that sets up one adventure slot: the player picks a hero and a stage group, sees
 * the stage name, duration and rewards, and confirms to write the choice back to the slot object
 * m_Target. Init copies any earlier choice from m_Target, builds the stage list, and shows either
 * the chosen hero or a black placeholder hero. SetHero fills the hero half of the state and SetMap
 * fills the stage half; BothSetData needs both halves. OK passes the hero, the adventure row and
 * the group to m_Target.SetData, Cancel destroys the window, and both then pop the back-key stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;

public class AdvantureSetWnd : GeneralWnd<AdvantureSetWnd>
{
    public UIGrid m_MapObjGrid;
    public UISprite m_StagePic;
    public UISprite[] m_RewardPics;
    public UILabel m_Title;
    public UILabel m_Time;
    public UILabel m_Descation;
    public GameObject[] m_Rewards;

    public GameObject m_Arrows;
    public GameObject m_HeroSelect;

    public GameObject m_OKBtn;
    public GameObject m_CancelBtn;

    /// <summary>
    /// Adventure row for the current group at the chosen hero's level; BothSetData replaces it
    /// whenever the hero or the group changes.
    /// </summary>
    public _ADVANTRUE_ m_AdvantureData;
    public DB_HERO_DATA m_HeroDBData;
    public MapHeroObj m_MapHeroObj;
    public AdvantureObj m_Target;

    public AlertHeroSelectWnd m_SelectHeroWnd;

    /// <summary>
    /// Zero means no stage group is chosen yet; SetHero checks it before it refreshes the rewards.
    /// </summary>
    public int m_nGroupID = 0;

    /// <summary>
    /// Rebuilt by BothSetData and read by ClickItem through the index of the clicked icon.
    /// </summary>
    public List<_ITEMDATA_> m_RewardDatas = new List<_ITEMDATA_>();

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_HeroSelect).onClick = OpenSelectHeroWnd;
        UIEventListener.Get(m_OKBtn).onClick = SetAllData;
        UIEventListener.Get(m_CancelBtn).onClick = CancelWnd;
        foreach (UISprite pic in m_RewardPics)
        {
            // Uses += so that any other click handler already on an icon stays attached; a click
            // opens the item tip for that reward.
            UIEventListener.Get(pic.gameObject).onClick += ClickItem;
        }
    }

    private void SetAllData(GameObject Obj)
    {
        // Hands the slot the current hero, adventure row and group as one set.
        m_Target.SetData(m_HeroDBData, m_AdvantureData, m_nGroupID);
        MainScreen.self.m_BackKeys.PlayBack();
    }

    private void CancelWnd(GameObject Obj)
    {
        DestroyWnd();
        MainScreen.self.m_BackKeys.PlayBack();
    }

    private void OpenSelectHeroWnd(GameObject Obj)
    {
        if (m_SelectHeroWnd != null)
        {
            // Any earlier picker is destroyed at once, so this window never holds two pickers.
            DestroyImmediate(m_SelectHeroWnd.gameObject);
        }
        // The picker goes on the back-key stack before it is created, so the back button can close
        // it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        // SetHero is the picker's callback and receives the list of chosen heroes.
        m_SelectHeroWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0, 0, -50f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, SetHero,
                                             HeroSelectWnd.FilterType.ADVANTURE);
    }

    public void SetHero(List<DB_HERO_DATA> HeroDBDatas)
    {
        if (HeroDBDatas.Count > 0)
        {
            // Only the first chosen hero is used, and an empty list changes nothing.
            m_HeroDBData = HeroDBDatas[0];
            _HERODATA_ heroData = _HERODATA_.GetData(m_HeroDBData.uXID);
            if (heroData == null)
                return;
            _HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData(heroData.uPicid);
            if (heroGroupData == null)
                return;

            if (m_MapHeroObj == null)
            {
                // The hero display is loaded once and then reused, with its animation hidden until
                // ModifyHeroWaitObj turns it on after the icon has loaded.
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }
            // Loads the first walk frame (for example uSDPicID 5 gives "5w-00") and calls
            // ModifyHeroWaitObj with the hero object when the load is done.
            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(heroGroupData.uSDPicID + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", ModifyHeroWaitObj, m_MapHeroObj.gameObject, true, true);

            // Rewards are refreshed here only if a stage is already chosen; otherwise SetMap does
            // it when a stage is picked.
            if (m_nGroupID != 0)
                BothSetData();

            // Destroys the picker held by AdvantureWnd, which is not this window's m_SelectHeroWnd
            // field.
            if (MainScreen.self.m_AdvantureWnd.m_SelectHeroWnd != null)
                Destroy(MainScreen.self.m_AdvantureWnd.m_SelectHeroWnd.gameObject);

            GData.soundManager.PlayVoice("search01", heroData.uPicid.ToString(), true);
        }
    }

    public void Init()
    {
        // All reward slots start hidden; BothSetData turns on only the ones that have an item.
        foreach (GameObject Reward in m_Rewards)
        {
            Reward.SetActive(false);
        }
        // An earlier stage is restored only if the slot has both adventure data and a non-zero
        // group.
        if (m_Target.m_AdvantureData != null && m_Target.m_nGroupID != 0)
        {
            m_AdvantureData = m_Target.m_AdvantureData;
            m_nGroupID = m_Target.m_nGroupID;
            SetMap();
        }
        if (m_Target.m_HeroDBData != null)
        {
            m_HeroDBData = m_Target.m_HeroDBData;
            _HERODATA_ heroData = _HERODATA_.GetData(m_HeroDBData.uXID);
            // As in SetHero, a hero with no table row stays chosen but is not shown.
            if (heroData == null)
            {
                CreateMapObj();
                return;
            }
            _HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData(heroData.uPicid);

            if (m_MapHeroObj == null)
            {
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }
            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(heroGroupData.uSDPicID + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", ModifyHeroWaitObj, m_MapHeroObj.gameObject, true, true);
            // The slot already has a hero, so the rewards are shown at once for its level.
            BothSetData();
        }
        else
        {
            // With no hero in the slot, a fixed hero group supplies a placeholder: its first
            // frame, tinted black and not animated.
            _HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData(31013);
            if (m_MapHeroObj == null)
            {
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }
            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(heroGroupData.uSDPicID + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", null, null, true, true);
            // Same vertical offset rule as in ModifyHeroWaitObj: y = -nOffsetY - 88, so an
            // nOffsetY of 12 places the sprite at -100.
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -heroGroupData.nOffsetY - 88, 0);
            m_MapHeroObj.m_UIAni.enabled = false;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
            m_MapHeroObj.m_UIAni.targetSprite.color = Color.black;
        }
        // The stage list is built on every path, including the early return above.
        CreateMapObj();
    }

    private void SetTitleNameAndMap(_ADVANTRUE_[] advantureDatas)
    {
        // The title and the map sprite come from the first row of the group; the sprite name is
        // the AdvantureObj.MapName enum name for nMapType.
        m_Title.text = advantureDatas[0].pName;
        m_StagePic.LoadAndSetIconExbyAtlas(((AdvantureObj.MapName)advantureDatas[0].nMapType).ToString(), "ui05", true);

        // nCostTime is used as hours, so it must be between 0 and 23 or the DateTime constructor
        // throws; a value of 8 is shown as "08:00:00".
        DateTime time = new DateTime(1, 1, 1, advantureDatas[0].nCostTime, 0, 0);
        m_Time.text = GetTimeShow(time);
    }

    /// <summary>
    /// 英雄与冒险地图的数据都俱全后数据描述
    /// </summary>
    private void BothSetData()
    {
        // Both lookups use the group and the hero's level: the single row gives the experience
        // text, and the list gives one reward item per row.
        m_AdvantureData = _ADVANTRUE_.GetAdvantureData(m_nGroupID, m_HeroDBData.nLevel);
        List<_ADVANTRUE_> datas = _ADVANTRUE_.GetAdvantureDatas(m_nGroupID, m_HeroDBData.nLevel);
        if (m_AdvantureData != null)
        {
            m_RewardDatas.Clear();
            foreach (GameObject Reward in m_Rewards)
            {
                Reward.SetActive(false);
            }
            m_Descation.text = _STRINGDATA_.GetString(4303) + m_AdvantureData.pExp;
            // Limited by both lengths, so 3 icons and 5 rows show 3 rewards.
            for (int i = 0; i < m_RewardPics.Length && i < datas.Count; i++)
            {
                // A missing item keeps its place as null, so m_RewardDatas follows the icon array.
                _ITEMDATA_ item = _ITEMDATA_.GetData(datas[i].uItemID);
                m_RewardDatas.Add(item);
                if (item != null)
                {
                    m_Rewards[i].SetActive(true);
                    m_RewardPics[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                }
            }
        }
    }

    public void SetMap(SelectStageObj Obj)
    {
        // Clicking the group that is already selected does nothing.
        if (m_nGroupID == Obj.nGroupID)
        {
            return;
        }
        // Indexing the group dictionary throws if the group id is not in it.
        _ADVANTRUE_[] advantureDatas = _ADVANTRUE_.AdvantureGroupList[Obj.nGroupID].ToArray();
        m_nGroupID = Obj.nGroupID;
        SetTitleNameAndMap(advantureDatas);

        if (m_HeroDBData != null)
        {
            BothSetData();
        }
    }

    /// <summary>
    /// Used by Init to restore a saved group; it sets the title, picture and time but not the
    /// rewards.
    /// </summary>
    public void SetMap()
    {
        _ADVANTRUE_[] advantureDatas = _ADVANTRUE_.AdvantureGroupList[m_nGroupID].ToArray();

        SetTitleNameAndMap(advantureDatas);
    }

    private void ClickMapObj(GameObject Obj)
    {
        SetMap(Obj.GetComponent<SelectStageObj>());
    }

    private void CreateMapObj()
    {
        // SortedList gives one button per group in ascending group id order, each built from the
        // first row of its group.
        foreach (KeyValuePair<int, _ADVANTRUE_> Group in GetMapGroup())
        {
            new AdvantureStageObj(m_MapObjGrid.gameObject, Group.Key, Group.Value, ClickMapObj);
        }

        this.m_MapObjGrid.Reposition();

        // The scroll arrows show only when there are more than four groups.
        m_Arrows.SetActive(GetMapGroup().Count > 4);
    }

    /// <summary>
    /// Maps each group id to the first adventure row of that group.
    /// </summary>
    public static SortedList<int, _ADVANTRUE_> GetMapGroup()
    {
        SortedList<int, _ADVANTRUE_> MapGroup = new SortedList<int, _ADVANTRUE_>();
        foreach (KeyValuePair<int, List<_ADVANTRUE_>> Group in _ADVANTRUE_.AdvantureGroupList)
        {
            MapGroup.Add(Group.Key, Group.Value[0]);
        }
        return MapGroup;
    }

    private string GetTimeShow(DateTime clock)
    {
        // Each part is padded to two digits, so 5 hours gives "05:00:00".
        string hour = clock.Hour < 10 ? "0" + clock.Hour : "" + clock.Hour;
        string minute = clock.Minute < 10 ? "0" + clock.Minute : "" + clock.Minute;
        string second = clock.Second < 10 ? "0" + clock.Second : "" + clock.Second;
        return (hour + ":" + minute + ":" + second);
    }

    /// <summary>
    /// Called when the hero icon has loaded. It looks the hero up again from m_HeroDBData, clears
    /// any black tint, and starts a looping 8 fps animation whose frame names begin with the
    /// picture id followed by "w-".
    /// </summary>
    void ModifyHeroWaitObj(System.Object obj)
    {
        _HERODATA_ heroData = _HERODATA_.GetData(m_HeroDBData.uXID);
        if (heroData == null)
            return;

        _HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData(heroData.uPicid);
        if (heroGroupData == null)
            return;

        if (heroGroupData != null)
        {
            m_MapHeroObj.m_UIAni.targetSprite.color = Color.white;
            m_MapHeroObj.m_UIAni.namePrefix = heroGroupData.uSDPicID + "w-";
            m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -heroGroupData.nOffsetY - 88, 0);
            m_MapHeroObj.m_UIAni.loop = true;
            m_MapHeroObj.m_UIAni.enabled = true;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
        }
    }

    private void ClickItem(GameObject go)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        // The position of the icon in m_RewardPics is the reward's index.
        int index = Array.IndexOf<UISprite>(m_RewardPics, sprite);
        // The index comes from the icon position, which is also the item's place in m_RewardDatas.
        _ITEMDATA_ data = m_RewardDatas[index];
        if (data == null)
            return;


        // An open tip window is reused, otherwise a new one is created; items with cType 2 are
        // shown as equipment, all others as plain items.
        if (GeneralWnd<ItemTipWnd>.m_Self == null)
        {
            ItemTipWnd.Create(transform, new Vector3(0, 0, -600), true);

            if (data.cType != 2)
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetItemData(data);
            }
            else
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(data);
            }
        }

        else
        {
            NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);

            if (data.cType != 2)
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetItemData(data);
            }
            else
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(data);
            }
        }

        // Each click pushes the tip window onto the back-key stack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }
}
