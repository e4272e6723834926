/*
 * Main princess interaction screen: shows the chosen hero's animated sprite and favorability
 * percent, the remaining interaction count, and a toggle for the location marker. SetPrincess
 * stores the hero, which Init (run on every ObjShow(true)) reapplies and which the buttons use.
 * The first action button opens PrincessQuestWnd after checking quest and favorability; the others
 * post an interaction packet or, with no interactions left, offer to buy more with item 1015.
 * setLikeAblilty opens the result window for an interaction.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PrincessWnd : GeneralWnd<PrincessWnd>
{
    public UISprite m_ModeButtonPic;         //切换按钮的图标，开启或者关闭
    public UILabel m_ProduceTime;            //交互次数
    public UILabel m_ModeDisplay;            //"开启显示"或者"关闭显示"
    public UILabel m_LikePoint;              //好感度显示
    public UILabel m_LikePointTitle;         //好感度 几字
    public GameObject[] m_GotoBtns;          //右侧六个按钮，可进行的动作
    public GameObject m_Location_Point;      //位置引导标志
    public GameObject m_InterActiveBtn;      //选择礼物Prefab
    public GameObject m_SelectModeBtn;       //交互开关Prefab
    public GameObject m_CanProduce;          //是否可交互
    public Transform m_HeroPicTransform;     //待交互英雄位置

    /// <summary>
    /// Sprite holder created once by SetPrincess and destroyed when SetPrincess gets null.
    /// </summary>
    private MapHeroObj m_MapHeroObj;
    private DB_HERO_DATA m_PrincessDBData;   //与玩家交互的公主的DB信息（用于显示相应的界面）
    /// <summary>
    /// Starts true; ChangeMode flips it and Init reapplies it to the marker and label.
    /// </summary>
    private bool bDisplay = true; //定位开关是否打开

    private void Start()
    {
        UIEventListener.Get(m_InterActiveBtn).onClick += GetInterActive;   //选择礼物按钮
        UIEventListener.Get(m_SelectModeBtn).onClick += ChangeMode;        //交互开关按钮
        foreach (var gotoBtn in m_GotoBtns)
        {
            UIEventListener.Get(gotoBtn).onClick += GotoWhere;    //移动位置引导，六个按钮的响应事件
        }

        m_LikePointTitle.gameObject.SetActive(GData.CheckCountry_CH());
    }

    /// <summary>
    /// Refreshes everything from current player data; ObjShow(true) calls it, so reopening the
    /// window picks up new counts and favorability.
    /// </summary>
    public void Init()
    {
        // The tutorial shows while the princess new-hand flag is not set.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FF_Princess))
        {
            NewHandWnd.ShowNewHand(45);
        }
        m_Location_Point.SetActive(bDisplay); //位置引导标志
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(188) : _STRINGDATA_.GetString(189); //开启显示还是关闭显示

        // GetInteractive is the remaining interaction count; m_CanProduce is shown only when it is
        // above zero.
        m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
        if (null != m_PrincessDBData)
        {
            SetPrincess(m_PrincessDBData);
        }
        m_CanProduce.SetActive(GData.PlayerParams.GetInteractive() > 0);
    }

    /// <summary>
    /// 设置与玩家交互的公主
    /// </summary>
    public void SetPrincess(DB_HERO_DATA heroDBData)
    {
        // Null clears only the display: the sprite object is destroyed, but m_PrincessDBData keeps
        // the previous hero.
        if (null == heroDBData)
        {
            if (null != m_MapHeroObj)
            {
                // Unity's overloaded null check makes the destroyed object compare equal to null,
                // so the next SetPrincess recreates it.
                DestroyImmediate(m_MapHeroObj.gameObject);
            }
            return;
        }
        m_PrincessDBData = heroDBData;
        ProtoHero protoHero = new ProtoHero(m_PrincessDBData);

        _HERODATA_ xmlHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        _HEROGROUPDATA_ xmlHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(xmlHeroData.uPicid);
        // A new feeling object is used when the player has no entry for this group, so
        // favorability falls back to that object's default.
        DB_HERO_FEELING feeling = new DB_HERO_FEELING();
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(protoHero.XmlData.uPicid))
        {
            feeling = GData.PlayerParams.m_HeroFeelings[protoHero.XmlData.uPicid];
        }

        // Favorability is stored in tenths of a percent: 755 shows 75.5%, and exactly 1000
        // (100.0%) also gets the [ff8080] color tag.
        double dFavorPercent = feeling.iFavorability / 10d;
        m_LikePoint.text = dFavorPercent == 100 ? "[ff8080]" + dFavorPercent.ToString("#0.0") + "%" : dFavorPercent.ToString("#0.0") + "%";
        if (null == m_MapHeroObj)
        {
            // Created only once; later calls reuse the holder and only reload the sprite.
            m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
            m_MapHeroObj.transform.parent = m_HeroPicTransform;
            m_MapHeroObj.transform.localPosition = Vector3.zero;
            m_MapHeroObj.transform.eulerAngles = Vector3.zero;
            m_MapHeroObj.transform.localScale = Vector3.one;
            // The animation stays hidden until ModifyHeroWaitObj configures it after the icon has
            // loaded.
            m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
        }

        // Loads the first frame (uSDPicID + "w-00") and passes ModifyHeroWaitObj as the callback,
        // with the holder object as its argument.
        m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(xmlHeroGroupData.uSDPicID + "w-00", xmlHeroGroupData.pPicPath, "ResDATA/MERC_PIC/" + xmlHeroGroupData.pPicPath + "/",
                ModifyHeroWaitObj, m_MapHeroObj.gameObject);

    }

    /// <summary>
    /// 获取礼物
    /// </summary>
    /// <param name="go"></param>
    private void GetInterActive(GameObject go)
    {
        // Any existing InteractiveWnd is destroyed so a new one is built for the current hero;
        // this window hides while it is open.
        if (null != GeneralWnd<InteractiveWnd>.m_Self)
        {
            GeneralWnd<InteractiveWnd>.DestroyWnd();
        }
        ObjShow(false);
        InteractiveWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -200), m_PrincessDBData);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.INTERACTIVE_WND);
    }

    /// <summary>
    /// 交互开关
    /// </summary>
    /// <param name="go"></param>
    private void ChangeMode(GameObject go)
    {
        // Only the marker, button icon and label change; no request is sent.
        bDisplay = !bDisplay;
        m_Location_Point.SetActive(bDisplay);
        m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13");
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811) : _STRINGDATA_.GetString(3810);
    }

    /// <summary>
    /// Unlike PrincessQuestWnd.ObjShow, this also calls Init, refreshing counts and the hero on
    /// every show.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(3801);
            GData.soundManager.PlayBgm("03_shop_take01", "ResDATA/BGM");
            Init();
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
    /// 执行不同的动作
    /// </summary>
    /// <param name="go"></param>
    private void GotoWhere(GameObject go)
    {
        if (null == m_PrincessDBData)
        {
            return;
        }
        _HERODATA_ xmlHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        _HEROGROUPDATA_ xmlHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(xmlHeroData.uPicid);
        // The button's position in m_GotoBtns picks the action: index 0 opens the quest window, 1
        // to 6 map to interaction types.
        int btnIndex = System.Array.IndexOf(m_GotoBtns, go);
        if (btnIndex == 0)
        {
            // Checks run in order: the group has quests, the player has a feeling entry, the
            // current quest row exists, favorability meets the quest's requirement; each failure
            // shows its own alert and stops.
            if (xmlHeroGroupData.uHeroQuestID == 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3839));
                return;
            }
            if (!GData.PlayerParams.m_HeroFeelings.ContainsKey(xmlHeroData.uPicid))
            {
                // Without a feeling entry, the requirement shown is that of the group's first
                // quest.
                _QUESTDATA_ quest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(xmlHeroGroupData.uHeroQuestID);
                AlertWnd.Create(GData.m_MainPanel.transform,
                    new Vector3(0, 0, -1500),
                    string.Format(_STRINGDATA_.GetString(3829), (quest.iFavorability / 10)));
                return;
            }

            DB_HERO_FEELING mHeroFeel = GData.PlayerParams.m_HeroFeelings[xmlHeroData.uPicid];
            // Same ID rule as PrincessQuestWnd.SetHero: the base quest ID plus uTaskProgres.
            _QUESTDATA_ data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(xmlHeroGroupData.uHeroQuestID + mHeroFeel.uTaskProgres);
            if (null == data)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3841));
                return;
            }
            // Both values are in tenths: a quest needing 500 blocks a feeling at 480, and the
            // alert shows 50.
            if (data.iFavorability > mHeroFeel.iFavorability)
            {
                AlertWnd.Create(GData.m_MainPanel.transform,
                    new Vector3(0, 0, -1500),
                    string.Format(_STRINGDATA_.GetString(3829), (data.iFavorability / 10)));
                return;
            }

            if (null != GeneralWnd<PrincessQuestWnd>.m_Self)
            {
                GeneralWnd<PrincessQuestWnd>.DestroyWnd();
            }
            PrincessQuestWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -200), m_PrincessDBData);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.PRINCESS_QUEST_WND);
        }
        else
        {
            // With no interactions left, any action button offers the purchase instead of sending
            // an action.
            if (GData.PlayerParams.GetInteractive() <= 0)
            {
                SetBuyInteractive();
            }
            else
            {
                C2M_PrincessMaker pmC2M = new C2M_PrincessMaker();
                // An index outside 1 to 6 leaves bAction at its default.
                switch (btnIndex)
                {
                    case 1:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_love;
                        break;
                    case 2:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_anger;
                        break;
                    case 3:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_tryilize;
                        break;
                    case 4:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_trimph;
                        break;
                    case 5:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_singla;
                        break;
                    case 6:
                        pmC2M.bAction = (byte)_Producer_Method_type.Method_pound;
                        break;
                }
                // The packet carries the group ID (uPicid) in uXID, not the hero's own uXID.
                pmC2M.uXID = xmlHeroData.uPicid;
                TELRELIN.NetworkTasks.NetworkTask.PostPacket(pmC2M);
            }
        }
    }

    /// <summary>
    /// Asks for confirmation naming item 1015; if that item row is missing, nothing is shown.
    /// </summary>
    public void SetBuyInteractive()
    {
        _ITEMDATA_ xmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1015u);
        if (null == xmlData)
        {
            return;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(3813), xmlData.pName), ConfirmToBuyInteractive);
    }

    /// <summary>
    /// 购买交互次数
    /// </summary>
    private void ConfirmToBuyInteractive()
    {
        // The purchase request is sent only when the player holds at least one of item 1015.
        if (GData.PlayerParams.GetItemNum(1015) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), TELRELIN.GameData._STRINGDATA_.GetString(3828));
        }
        else
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BuyInteractiveTimes());
        }
    }

    /// <summary>
    /// 显示本次交互所产生的好感度
    /// </summary>
    /// <param name="mPMData"></param>
    public void setLikeAblilty(M2C_PrincessMaker mPMData, int[] iFeeling)
    {
        // Creates the result window as a sibling of this window (same parent) and passes the
        // server data, the current hero and the feeling values.
        GeneralWnd<LikeAbilityWnd>.Create("LikeAbilityWnd", "ResGUI/LikeAbilityWnd/");
        GeneralWnd<LikeAbilityWnd>.m_Self.transform.parent = GeneralWnd<PrincessWnd>.m_Self.transform.parent;
        GeneralWnd<LikeAbilityWnd>.m_Self.setData(mPMData, m_PrincessDBData, iFeeling);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.PRINCESS_ANI_WND);
    }

    /// <summary>
    /// Callback of the icon load in SetPrincess; its argument is unused. It turns the sprite into a
    /// looping 8-frame-per-second animation on the "w-" frame prefix; y is -nOffsetY - 88, so
    /// nOffsetY 12 gives -100.
    /// </summary>
    private void ModifyHeroWaitObj(object obj)
    {
        _HERODATA_ xmlHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        if (null == xmlHeroData)
        {
            return;
        }
        _HEROGROUPDATA_ xmlHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(xmlHeroData.uPicid);
        if (null == xmlHeroGroupData)
        {
            return;
        }
        if (null != xmlHeroGroupData)
        {
            m_MapHeroObj.m_UIAni.namePrefix = xmlHeroGroupData.uSDPicID + "w-";
            m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -xmlHeroGroupData.nOffsetY - 88, 0);
            m_MapHeroObj.m_UIAni.loop = true;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
        }
    }
}
