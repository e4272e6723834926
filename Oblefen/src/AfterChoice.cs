/*
 * Drives the hero-combine screens, using the recipe, hero and permission flags kept on
 * CombineWnd.m_Self (m_ChoiceItemID, m_ChoiceHeroID, m_LimitItem, m_CanDoOne, m_CanDoTen) and the
 * player's hero feeling records in GData.PlayerParams.m_HeroFeelings. AfterChoice shows the moon
 * rabbit and chosen hero animations and the hero's six stats. Its UpdateItemData rebuilds the
 * material grid and fills in the odds, cost and button dimming, and its buttons send one- or
 * ten-combine requests back to CombineWnd before refreshing. AfterChoiceItemData fills a detail
 * panel for a clicked material item, and its button hides that panel through the AfterChoice
 * singleton. CombineHeroData fills a hero card with stats and the combine odds, and its buttons
 * switch to the AFTERCHOICE view or play the back-key stack. A recipe must be chosen on CombineWnd
 * before these screens start or refresh; with none, they show an alert and stop early.
 */
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

#region Character

//角色合成抉擇
public class AfterChoice : GeneralWnd<AfterChoice>
{
    public UISprite m_PicChoiceHero;
    public UISpriteAnimation m_AniChoiceHero;

    /// <summary>
    /// Material cell the player last clicked; ClearItemObjList resets it whenever the grid is
    /// rebuilt.
    /// </summary>
    public CombineItemObj m_Target = null;

    public GameObject m_ChoiceHeroObj;
    public GameObject m_CloadChoiceHero;

    public UISprite m_PicMoonRabbit;
    public UISprite m_Btn1;
    public UISprite m_Btn10;
    public UISpriteAnimation m_AniMoonRabbit;
    public GameObject m_HeroMoonRabbit;

    public UISprite m_Icon;
    public GameObject m_ItemObj;

    /// <summary>
    /// Six labels: indexes 0 to 4 show feeling values A to E, and index 5 shows favorability as a
    /// percentage.
    /// </summary>
    public UILabel[] m_LabelStatus = null;
    public UILabel m_ItemComment;
    public UILabel m_Dialog;

    public UIGrid m_Grid;
    public GameObject m_CharInfo;

    public GameObject m_BtnInfo;
    public GameObject m_BtnChoice;
    /// <summary>
    /// Tracks whether m_CharInfo is shown, so OnInforShow can toggle it; Start and BackToChoiceHero
    /// hide the panel without resetting this flag.
    /// </summary>
    bool m_ShowHeroInfo = false;

    public UILabel m_CombineOdds;
    public GameObject m_RuleBtn;
    public GameObject m_ItemData;

    public UILabel m_CostTotal;
    public UILabel m_CostTotal10;

    public UILabel m_LimitHeroName;
    public UILabel m_AppointHeroName;

    public GameObject m_CombineOne;
    public GameObject m_CombineTen;

    public GameObject m_BtnArea;

    /// <summary>
    /// Item IDs of the cells currently in m_Grid, in creation order, filled by UpdateItemData.
    /// </summary>
    public List<uint> m_ItemObjList = new List<uint>();
    /// <summary>
    /// Recipe row for CombineWnd's chosen item, cached by UpdateItemData for the odds, cost and
    /// button-state checks.
    /// </summary>
    _COMBINEDATA_ m_CombineItemData;

    public enum ChoiceType { CHOICEHERO, AFTERCHOICE }
    /// <summary>
    /// Chooses the dialog text in UpdateItemData; AFTERCHOICE also requires a chosen hero before
    /// the grid and odds are built.
    /// </summary>
    public ChoiceType m_ChoiceType = ChoiceType.CHOICEHERO;

    void Start()
    {
        // With no recipe chosen, Start returns before wiring any button, so none of this window's
        // buttons respond.
        if (CombineWnd.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }

        m_CharInfo.SetActive(false);

        _HEROGROUPDATA_ moonRabbitGData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(CombineWnd.m_Self.m_MoonRabbitID);

        _HERODATA_ moonRabbitHeroTeamdata = _GAMEDATA_<uint, _HERODATA_>.GetData(moonRabbitGData.uHeroXID);

        if (moonRabbitGData == null || moonRabbitHeroTeamdata == null)
        {
            return;
        }

        // The sprite's object name carries the hero group ID so that SetPicActive2 can read it
        // back with Convert.ToUInt32 once the picture has loaded.
        m_PicMoonRabbit.gameObject.name = CombineWnd.m_Self.m_MoonRabbitID.ToString();
        // Loads frame "w-00" first; SetPicActive2 then runs with this sprite and turns it into a
        // looping animation with the matching "w-" prefix.
        m_PicMoonRabbit.LoadAndSetIconEx(moonRabbitGData.uSDPicID + "w-00", moonRabbitGData.pPicPath, "ResDATA/MERC_PIC/" + moonRabbitGData.pPicPath + "/", SetPicActive2, m_PicMoonRabbit, true, true);

        m_AniMoonRabbit.enabled = true;
        m_HeroMoonRabbit.SetActive(true);

        // The item detail panel stays hidden until ClickItem opens it for a grid cell.
        m_ItemData.SetActive(false);

        //前往攻略
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;

        //返回角色選擇
        UIEventListener.Get(m_BtnChoice.gameObject).onClick += BackToChoiceHero;
        // Both combine handlers check CombineWnd's permission flags before sending anything.
        UIEventListener.Get(m_CombineOne.gameObject).onClick += CombineOne;
        UIEventListener.Get(m_CombineTen.gameObject).onClick += CombineTen;

        UIEventListener.Get(m_BtnInfo.gameObject).onClick += OnInforShow;

        //角色素材切換
        UIEventListener.Get(m_CloadChoiceHero.gameObject).onClick += ChangeView;
        UIEventListener.Get(m_ItemObj.gameObject).onClick += BackToChoiceItem;
    }

    /// <summary>
    /// Switches CombineWnd to the item view and records a back-key entry pairing this screen with
    /// COMBINEHEROVIEW.
    /// </summary>
    void BackToChoiceItem(GameObject obj)
    {
        CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.ITEMVIEW);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINEHEROVIEW);
    }

    /// <summary>
    /// Same back-key entry as BackToChoiceItem, but switches CombineWnd to the hero view.
    /// </summary>
    void ChangeView(GameObject obj)
    {
        CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINEHEROVIEW);
    }

    /// <summary>
    /// Sends a single combine only when CombineWnd allows it, then calls UpdateItemData so the
    /// grid, odds and costs match the new state; otherwise shows alert 8648.
    /// </summary>
    void CombineOne(GameObject obj)
    {
        if (CombineWnd.m_Self.m_CanDoOne)
        {
            CombineWnd.m_Self.CombineYes(1);

            //出現後，再重新偵測，合成素材及合成之角色
            UpdateItemData();

            return;
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648));
            return;
        }
    }

    /// <summary>
    /// Ten-combine counterpart of CombineOne, gated by m_CanDoTen and passing 10 to CombineYes.
    /// </summary>
    void CombineTen(GameObject obj)
    {
        if (CombineWnd.m_Self.m_CanDoTen)
        {
            CombineWnd.m_Self.CombineYes(10);

            //出現後，再重新偵測，合成素材及合成之角色
            UpdateItemData();

            return;
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648));
            return;
        }
    }

    void OnRuleShow(GameObject obj)
    {
        CombineWnd.m_Self.OpenRuleWnd();
    }

    /// <summary>
    /// Called at the start of UpdateItemData so the old selection and ID list do not outlive the
    /// cells being destroyed.
    /// </summary>
    void ClearItemObjList()
    {
        m_Target = null;
        m_ItemObjList.Clear();
    }

    /// <summary>
    /// Load callback for the chosen-hero sprite; reads the hero group ID from the object name set
    /// in UpdateHero, then plays the "w-" frames at 8 fps, looping, at local position (90, -394).
    /// </summary>
    void SetPicActive(System.Object obj)
    {
        UISprite PicObj = obj as UISprite;
        UISpriteAnimation AniObj = PicObj.gameObject.GetComponent<UISpriteAnimation>();

        if (obj == null)
        {
            return;
        }

        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(PicObj.gameObject.name));
        AniObj.namePrefix = heroGroupData.uSDPicID + "w-";
        AniObj.framesPerSecond = 8;
        AniObj.transform.localPosition = new Vector3(90, -394, 0);
        AniObj.loop = true;
        NGUITools.SetActive(AniObj.gameObject, true);
    }

    /// <summary>
    /// Same as SetPicActive but for the moon rabbit sprite named in Start, placed at x 554 instead
    /// of 90.
    /// </summary>
    void SetPicActive2(System.Object obj)
    {
        UISprite PicObj = obj as UISprite;
        UISpriteAnimation AniObj = PicObj.gameObject.GetComponent<UISpriteAnimation>();

        if (obj == null)
        {
            return;
        }

        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(PicObj.gameObject.name));
        AniObj.namePrefix = heroGroupData.uSDPicID + "w-";
        AniObj.framesPerSecond = 8;
        AniObj.transform.localPosition = new Vector3(554, -394, 0);
        AniObj.loop = true;
        NGUITools.SetActive(AniObj.gameObject, true);
    }

    /// <summary>
    /// Both branches switch to the hero view; they differ only in the back-key target,
    /// COMBINELIMITHEROVIEW for limited recipes and COMBINECHOICEHERO otherwise.
    /// </summary>
    void BackToChoiceHero(GameObject obj)
    {
        m_CharInfo.SetActive(false);
        CombineWnd.m_Self.m_CombineAfterChoice.SetActive(false);

        if (CombineWnd.m_Self.m_LimitItem)
        {
            CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINELIMITHEROVIEW);
        }

        // This test reads m_LimitItem again after ChangeCombinType has run in the branch above.
        if (!CombineWnd.m_Self.m_LimitItem)
        {
            CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINECHOICEHERO);
        }
    }

    /// <summary>
    /// Each click flips the character info panel between shown and hidden.
    /// </summary>
    void OnInforShow(GameObject obj)
    {
        if (!this.m_ShowHeroInfo)
        {
            m_CharInfo.SetActive(true);
            this.m_ShowHeroInfo = true;
        }
        else
        {
            m_CharInfo.SetActive(false);
            this.m_ShowHeroInfo = false;
        }
    }

    //爭取角色和數值
    public void UpdateHero()
    {
        // Fills the chosen-hero picture and stat labels; without a chosen hero it shows alert 8707
        // and leaves the labels unchanged.
        if (CombineWnd.m_Self.m_ChoiceHeroID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }

        _HEROGROUPDATA_ ChoiceHeroGData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(CombineWnd.m_Self.m_ChoiceHeroID);

        _HERODATA_ ChoiceHeroTeamdata = _GAMEDATA_<uint, _HERODATA_>.GetData(ChoiceHeroGData.uHeroXID);

        if (ChoiceHeroGData == null || ChoiceHeroTeamdata == null)
        {
            return;
        }

        m_PicChoiceHero.gameObject.name = CombineWnd.m_Self.m_ChoiceHeroID.ToString();
        m_PicChoiceHero.LoadAndSetIconEx(ChoiceHeroGData.uSDPicID + "w-00", ChoiceHeroGData.pPicPath, "ResDATA/MERC_PIC/" + ChoiceHeroGData.pPicPath + "/", SetPicActive, m_PicChoiceHero, true, true);

        m_AniChoiceHero.enabled = true;

        // A hero with no feeling record shows zeros in all five values and "0.0%" favorability.
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(CombineWnd.m_Self.m_ChoiceHeroID))
        {
            DB_HERO_FEELING HeroFeeling_DATA = GData.PlayerParams.m_HeroFeelings[CombineWnd.m_Self.m_ChoiceHeroID];

            // Favorability is stored in tenths of a percent, so 735 becomes 73.5 and displays as
            // "73.5%" through the "#0.0" format.
            double doubleValue = HeroFeeling_DATA.iFavorability / (double)10;

            //數值1、2、3、4、5代表intimacy
            m_LabelStatus[0].text = HeroFeeling_DATA.iNumericalA.ToString();
            m_LabelStatus[1].text = HeroFeeling_DATA.iNumericalB.ToString();
            m_LabelStatus[2].text = HeroFeeling_DATA.iNumericalC.ToString();
            m_LabelStatus[3].text = HeroFeeling_DATA.iNumericalD.ToString();
            m_LabelStatus[4].text = HeroFeeling_DATA.iNumericalE.ToString();

            //數值6代表好感度
            m_LabelStatus[5].text = doubleValue.ToString("#0.0") + "%";
        }
        else
        {
            m_LabelStatus[0].text = "0";
            m_LabelStatus[1].text = "0";
            m_LabelStatus[2].text = "0";
            m_LabelStatus[3].text = "0";
            m_LabelStatus[4].text = "0";
            m_LabelStatus[5].text = "0.0%";
        }
    }

    /// <summary>
    /// Callback passed to each CombineItemObj in UpdateItemData; it remembers the clicked cell and
    /// hands its item data to the detail panel.
    /// </summary>
    private void ClickItem(CombineItemObj obj)
    {
        m_Target = obj;
        m_ItemData.SetActive(true);
        //眾多改變資料的部分, 合併到afterchoiceitemdata控制
        m_ItemData.GetComponent<AfterChoiceItemData>().SetData(m_Target.m_ItemData);
    }

    /// <summary>
    /// Rebuilds the whole material view: it clears the labels and grid, loads the recipe, picks the
    /// dialog text, resolves the appointed stat value, writes the hero restriction text, the odds
    /// and the cost, refills the grid and dims the combine buttons.
    /// </summary>
    public void UpdateItemData()
    {
        m_CombineOdds.text = string.Empty;
        m_LimitHeroName.text = string.Empty;
        m_AppointHeroName.text = string.Empty;
        m_Dialog.text = string.Empty;
        int Val = 0;

        //還原itemObj
        ClearItemObjList();

        // Destroy only takes effect at the end of the frame, so DetachChildren removes the old
        // cells from the grid right away and Reposition below lays out only the new ones.
        if (this.m_Grid.transform.childCount != 0)
        {
            for (int i = 0; i < this.m_Grid.transform.childCount; i++)
            {
                GameObject obj = this.m_Grid.transform.GetChild(i).gameObject;

                Destroy(obj);
            }

            this.m_Grid.gameObject.transform.DetachChildren();
        }

        if (CombineWnd.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }

        // The recipe is looked up by the chosen item ID; uCombineItemID on it gives the item the
        // combine produces.
        m_CombineItemData = _GAMEDATA_<uint, _COMBINEDATA_>.GetData(CombineWnd.m_Self.m_ChoiceItemID);

        _ITEMDATA_ combineItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_CombineItemData.uCombineItemID);

        //此icon依照合體後獲得的物品決定(主要是靠m_CombineItemData.uCombineItemID來撈icon)
        m_Icon.LoadAndSetIconExbyItemIcon(combineItemData.pIcon, combineItemData.pPath);

        //以下方代表有被選擇要進行抉擇(choicetype)
        if (m_ChoiceType == ChoiceType.CHOICEHERO)
        {
            m_Dialog.text = _STRINGDATA_.GetString(8619);
        }
        else
        {
            //以下是指由合成觸發，然後跳出的抉擇介面中，先抉擇角色，然後進行合成動作最後出現要抉擇獲得物品
            m_Dialog.text = _STRINGDATA_.GetString(8630);
            // In AFTERCHOICE mode a hero must already be chosen; without one the method stops
            // after setting the icon and dialog text.
            if (CombineWnd.m_Self.m_ChoiceHeroID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
                return;
            }
        }

        // Val is the hero stat named by the recipe: uAppointNumerical 1 to 5 selects values A to E
        // and 6 selects raw favorability. With 0, another number or no feeling record, Val stays
        // 0. For example, 3 gives Val = iNumericalC.
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(CombineWnd.m_Self.m_ChoiceHeroID))
        {
            DB_HERO_FEELING HeroFeeling_DATA = GData.PlayerParams.m_HeroFeelings[CombineWnd.m_Self.m_ChoiceHeroID];

            if (m_CombineItemData.uAppointNumerical != 0)
            {
                switch (m_CombineItemData.uAppointNumerical)
                {
                    case 1:
                        Val = HeroFeeling_DATA.iNumericalA;
                        break;
                    case 2:
                        Val = HeroFeeling_DATA.iNumericalB;
                        break;
                    case 3:
                        Val = HeroFeeling_DATA.iNumericalC;
                        break;
                    case 4:
                        Val = HeroFeeling_DATA.iNumericalD;
                        break;
                    case 5:
                        Val = HeroFeeling_DATA.iNumericalE;
                        break;
                    case 6:
                        Val = HeroFeeling_DATA.iFavorability;
                        break;
                }
            }
        }

        // For a limited recipe, the comment reads string 8636, the limited hero's name, a line
        // break, then the product's own comment.
        if (CombineWnd.m_Self.m_LimitItem)
        {
            _HEROGROUPDATA_ LimitData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_CombineItemData.uLimitCharID);

            _HERODATA_ LimitHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(LimitData.uHeroXID);

            m_ItemComment.text = _STRINGDATA_.GetString(8636) + LimitHeroData.pName + "\n" + combineItemData.pComment;
        }

        // Appointed heroes are each followed by "、", so the name list ends with one before the
        // line break, product comment and string 8635.
        if (!CombineWnd.m_Self.m_LimitItem && m_CombineItemData.uAppointCharID != null)
        {
            m_ItemComment.text = _STRINGDATA_.GetString(8637);
            foreach (uint CharID in m_CombineItemData.uAppointCharID)
            {
                _HEROGROUPDATA_ LimitData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(CharID);

                _HERODATA_ LimitHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(LimitData.uHeroXID);

                m_ItemComment.text = m_ItemComment.text + LimitHeroData.pName + "、";
            }

            m_ItemComment.text = m_ItemComment.text + "\n" + combineItemData.pComment + "\n" + _STRINGDATA_.GetString(8635);
        }

        // The odds use the recipe, the limit flag, the chosen hero and Val; the result is cast to
        // int before display, so any fractional part is dropped.
        int Odds = (int)CalculationsData.GetCombineOdds(m_CombineItemData, CombineWnd.m_Self.m_LimitItem, CombineWnd.m_Self.m_ChoiceHeroID, Val);

        m_CombineOdds.text = Odds.ToString() + "%";

        //計算消耗硬幣/糖果
        if (m_CombineItemData.uConsumeType == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }
        // Type 1 formats with string 8621 and every other type with 8622; the ten-combine cost is
        // ten times the single cost, so 50 becomes 500.
        if (m_CombineItemData.uConsumeType == 1)
        {
            m_CostTotal.text = string.Format(_STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal);
            m_CostTotal10.text = string.Format(_STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal * 10);
        }
        else
        {
            m_CostTotal.text = string.Format(_STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal);
            m_CostTotal10.text = string.Format(_STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal * 10);
        }

        //装载itemObj的格子
        int itemIndex = 0;
        // uItemID and nNums are parallel arrays that share the index itemIndex. Zero entries are skipped,
        // but itemIndex still advances so each quantity stays with its item.
        foreach (uint itemID in m_CombineItemData.uItemID)
        {
            // itemID equals uItemID[itemIndex]. With uItemID {101, 0, 205} and nNums {2, 0, 1},
            // two cells are made, 101 with quantity 2 and 205 with quantity 1, and m_ItemObjList
            // becomes [101, 205].
            if (m_CombineItemData.uItemID[itemIndex] != 0)
            {
                CombineItemObj.Create(this.m_Grid.transform, new Vector3(-232f, 108f, -1f), itemID, m_CombineItemData.nNums[itemIndex], this.ClickItem);
                m_ItemObjList.Add(itemID);
            }
            itemIndex++;
        }

        // Reposition lays the new cells out in sorted order.
        this.m_Grid.sorted = true;
        this.m_Grid.Reposition();

        // && binds tighter than ||, so the one-combine button is dimmed when no recipe is chosen,
        // when the recipe has a limit or appoint list and no hero is chosen, or when m_CanDoOne is
        // false. Lerp(white, black, 0.7) gives grey (0.3, 0.3, 0.3) with alpha 1.
        m_Btn1.color = (CombineWnd.m_Self.m_ChoiceItemID == 0 || (m_CombineItemData.uLimitCharID != 0 || (m_CombineItemData.uAppointCharID != null && m_CombineItemData.uAppointCharID.Length > 0)) && CombineWnd.m_Self.m_ChoiceHeroID == 0 || !CombineWnd.m_Self.m_CanDoOne) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
        // Same rule for the ten-combine button, using m_CanDoTen.
        m_Btn10.color = (CombineWnd.m_Self.m_ChoiceItemID == 0 || (m_CombineItemData.uLimitCharID != 0 || (m_CombineItemData.uAppointCharID != null && m_CombineItemData.uAppointCharID.Length > 0)) && CombineWnd.m_Self.m_ChoiceHeroID == 0 || !CombineWnd.m_Self.m_CanDoTen) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
    }
}

/// <summary>
/// Detail panel for one material item, filled by AfterChoice.ClickItem through SetData.
/// </summary>
public class AfterChoiceItemData : GeneralWnd<AfterChoiceItemData>
{
    public UILabel m_ItemName;
    public UISprite m_Icon;
    public UILabel m_Comment;
    public _ITEMDATA_ m_ItemData = null;
    public GameObject m_btn1;

    public bool m_CheckLimit;

    /// <summary>
    /// The close button is wired only if it is assigned in the scene.
    /// </summary>
    void Start()
    {
        if (m_btn1 != null)
        {
            UIEventListener.Get(m_btn1.gameObject).onClick += OnItemClick;
        }
    }

    /// <summary>
    /// Keeps the item row and shows its icon, name and comment.
    /// </summary>
    public void SetData(_ITEMDATA_ itemDBData)
    {
        m_ItemData = itemDBData;
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
    }
    /// <summary>
    /// AfterChoice.m_Self.m_ItemData is AfterChoice's panel GameObject, not this class's item row;
    /// clicking hides that panel, or shows alert 8707 if it is missing.
    /// </summary>
    void OnItemClick(GameObject obj)
    {
        if (AfterChoice.m_Self.m_ItemData == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }

        AfterChoice.m_Self.m_ItemData.SetActive(false);
    }
}
#endregion

#region Hero


/// <summary>
/// Hero card showing one hero group's name, animated picture, six stats and combine odds.
/// </summary>
public class CombineHeroData : GeneralWnd<CombineHeroData>
{
    public UILabel m_HeroName;
    public UISprite m_HeroBg;
    public UISprite m_Pic;
    public UISpriteAnimation m_Ani;

    public uint m_PicID;

    public GameObject m_HeroObj;
    public GameObject m_btn1;
    public GameObject m_btn2;

    /// <summary>
    /// Same layout as AfterChoice.m_LabelStatus: values A to E, then favorability as a percentage.
    /// </summary>
    public UILabel[] m_LabelStatus = null;

    public UILabel m_CombineOdd;

    /// <summary>
    /// Each button is wired only if it is assigned: m_btn1 opens the after-choice view and m_btn2
    /// goes back.
    /// </summary>
    void Start()
    {
        if (m_btn1 != null)
        {
            UIEventListener.Get(m_btn1.gameObject).onClick += OnHeroClick;
        }

        if (m_btn2 != null)
        {
            UIEventListener.Get(m_btn2.gameObject).onClick += OnHeroClick1;
        }
    }

    /// <summary>
    /// Stats come from the card's own hero, but Val and the odds use CombineWnd's chosen hero and
    /// recipe, so every card shows odds for that same choice.
    /// </summary>
    public void SetData(_HEROGROUPDATA_ heroDBData)
    {
        m_CombineOdd.text = string.Empty;

        int Val = 0;
        _HERODATA_ HDData = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uHeroXID);
        m_HeroName.text = HDData.pName;

        // The object name holds the hero group ID for SetPicActive to read once the picture has
        // loaded.
        m_Pic.gameObject.name = heroDBData.id.ToString();

        m_Pic.LoadAndSetIconEx(heroDBData.uSDPicID + "w-00", heroDBData.pPicPath, "ResDATA/MERC_PIC/" + heroDBData.pPicPath + "/", SetPicActive, m_Pic, true, true);


        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(heroDBData.id))
        {
            DB_HERO_FEELING HeroFeeling_DATA = GData.PlayerParams.m_HeroFeelings[heroDBData.id];

            double doubleValue = HeroFeeling_DATA.iFavorability / (double)10;

            //數值1、2、3、4、5代表intimacy
            m_LabelStatus[0].text = HeroFeeling_DATA.iNumericalA.ToString();
            m_LabelStatus[1].text = HeroFeeling_DATA.iNumericalB.ToString();
            m_LabelStatus[2].text = HeroFeeling_DATA.iNumericalC.ToString();
            m_LabelStatus[3].text = HeroFeeling_DATA.iNumericalD.ToString();
            m_LabelStatus[4].text = HeroFeeling_DATA.iNumericalE.ToString();

            //數值6代表好感度
            m_LabelStatus[5].text = doubleValue.ToString("#0.0") + "%";
        }
        else
        {
            m_LabelStatus[0].text = "0";
            m_LabelStatus[1].text = "0";
            m_LabelStatus[2].text = "0";
            m_LabelStatus[3].text = "0";
            m_LabelStatus[4].text = "0";
            m_LabelStatus[5].text = "0.0%";
        }

        _COMBINEDATA_ combineHeroData;
        // With no recipe chosen, the stats are already filled but the odds label stays empty, as
        // cleared at the top.
        if (CombineWnd.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8707));
            return;
        }

        combineHeroData = _GAMEDATA_<uint, _COMBINEDATA_>.GetData(CombineWnd.m_Self.m_ChoiceItemID);

        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(CombineWnd.m_Self.m_ChoiceHeroID))
        {
            DB_HERO_FEELING HeroFeeling_DATA = GData.PlayerParams.m_HeroFeelings[CombineWnd.m_Self.m_ChoiceHeroID];

            // Same stat selection as in AfterChoice.UpdateItemData: 1 to 5 map to values A to E, 6
            // to favorability, and anything else leaves Val at 0.
            if (combineHeroData.uAppointNumerical != 0)
            {
                switch (combineHeroData.uAppointNumerical)
                {
                    case 1:
                        Val = HeroFeeling_DATA.iNumericalA;
                        break;
                    case 2:
                        Val = HeroFeeling_DATA.iNumericalB;
                        break;
                    case 3:
                        Val = HeroFeeling_DATA.iNumericalC;
                        break;
                    case 4:
                        Val = HeroFeeling_DATA.iNumericalD;
                        break;
                    case 5:
                        Val = HeroFeeling_DATA.iNumericalE;
                        break;
                    case 6:
                        Val = HeroFeeling_DATA.iFavorability;
                        break;
                }
            }
        }
        // Unlike AfterChoice, this value is not cast to int, so the text follows the return type's
        // own ToString.
        m_CombineOdd.text = _STRINGDATA_.GetString(8641) + CalculationsData.GetCombineOdds(combineHeroData, CombineWnd.m_Self.m_LimitItem, CombineWnd.m_Self.m_ChoiceHeroID, Val).ToString() + "%";
    }

    /// <summary>
    /// Switches CombineWnd to AFTERCHOICE and records a back-key entry from COMBINE_WND to
    /// COMBINEAFTERCHOICE.
    /// </summary>
    void OnHeroClick(GameObject obj)
    {
        CombineWnd.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINEAFTERCHOICE);
    }

    /// <summary>
    /// Returns through the back-key stack kept by MainScreen.
    /// </summary>
    void OnHeroClick1(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack();
    }

    /// <summary>
    /// Same animation setup as AfterChoice.SetPicActive, but keeps the sprite's existing position.
    /// </summary>
    void SetPicActive(System.Object obj)
    {
        UISprite PicObj = obj as UISprite;
        UISpriteAnimation AniObj = PicObj.gameObject.GetComponent<UISpriteAnimation>();

        if (obj == null)
        {
            return;
        }

        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(PicObj.gameObject.name));
        AniObj.namePrefix = heroGroupData.uSDPicID + "w-";
        AniObj.framesPerSecond = 8;
        AniObj.loop = true;
        NGUITools.SetActive(AniObj.gameObject, true);
    }
}
#endregion
