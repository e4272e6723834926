/*
 * Runs a random-shop window: it shows the products listed in the player's shop flag in fixed
 * slots, counts down to the shop's close time, and fills two point meters (blessing and lucky)
 * that each unlock a special product at 30 points. ObjShow filters and stores the product list,
 * shows the window and then calls Init, which re-reads the shared shop flag, fills the meters and
 * builds the slot objects once. Pressing a meter button starts a coroutine that tells a long press
 * from a short tap: holding for 0.3 seconds opens the item tip, a tap tries to claim the gift, and
 * a drag cancels both. Claiming asks for confirmation and then posts a buy packet for shop ID 9100
 * or 9101.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RandomShopWnd : GeneralWnd<RandomShopWnd> {

    public DrawCardAnim m_DrawCardAnim;

    
    public Transform[] m_ShopObjPos;

    public SelectNumWnd m_SelectNumWnd;

    public UISprite m_RandomShopTitlePic;

    public GameObject m_BlessingPointObj;
    public GameObject m_GetGiftBtn;
    public UILabel m_BlessingPoint;
    public UISprite m_BlessingPointBar;
    public UISprite m_BlessingItemPic;
    /// <summary>
    /// Special product 9100, cached by Init and fetched again by OpenHeroDetail1; GetBlessingGift
    /// reads its item ID.
    /// </summary>
    TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA aBlessProduct;

    public GameObject m_LuckyPointObj;
    public GameObject m_GetLuckyGiftBtn;
    public UILabel m_LuckyPoint;
    public UISprite m_LuckyPointBar;
    public UISprite m_LuckyItemPic;
    /// <summary>
    /// Sold-out overlay on the lucky meter, shown only while the lucky point is negative.
    /// </summary>
    public UISprite m_LuckyItemSoleOut;
    TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA aLuckyProduct;

    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_FLAG m_DbShopFlag;

    public UILabel m_OpenTimeCounter;
    /// <summary>
    /// Close time in DateTime ticks, compared against the server time in Update.
    /// </summary>
    private long m_lCloseTime;


	void Start () {
        UIEventListener.Get(m_GetGiftBtn).onPress = OnPressEvt1;
        UIEventListener.Get(m_GetLuckyGiftBtn).onPress = OnPressEvt2;

        UIEventListener.Get(m_GetGiftBtn).onDrag = OnDragEvt;
        UIEventListener.Get(m_GetLuckyGiftBtn).onDrag = OnDragEvt;

        // The lucky meter is visible only for the JP or TI country checks; the blessing meter
        // stays shown for all countries.
        m_LuckyPointObj.SetActive(GData.CheckCountry_JP() || GData.CheckCountry_TI());

        if (GData.CheckCountry_JP())
        {
            m_RandomShopTitlePic.LoadAndSetIconExbyAtlas("RandomShop_Title_JP", "uiWordForJP");
            m_LuckyItemSoleOut.LoadAndSetIconExbyAtlas("SoldOut_JP", "uiWordForJP");
        }
        else
        {
            m_RandomShopTitlePic.LoadAndSetIconExbyAtlas("RandomShop_Title", "ui08");
            m_LuckyItemSoleOut.LoadAndSetIconExbyAtlas("Sale_Out", "ui08");
        }

        // For TI, slots 3 and 4 are moved to fixed world positions (not local ones), so
        // m_ShopObjPos needs at least five entries here.
        if (GData.CheckCountry_TI())
        {
            m_ShopObjPos[3].transform.position = new Vector3(-85, -204, -140);
            m_ShopObjPos[4].transform.position = new Vector3(85, -204, -140);
        }
	}

    void Update()
    {
        // Once server time passes the close time the label shows 00:00; otherwise the remaining
        // ticks become a DateTime whose minute and second parts are shown. For example, 90 seconds
        // left (900,000,000 ticks) gives "01:30"; "mm" carries no hours, so 1h05m left shows
        // "05:00".
        string strRemainTime = GData.PlayerParams.GetServerTimeTicks() > m_lCloseTime ? "00:00" :
            new System.DateTime(m_lCloseTime - GData.PlayerParams.GetServerTimeTicks()).ToString("mm:ss");
        
        m_OpenTimeCounter.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3709), strRemainTime);
    }

    /// <summary>
    /// Set only at the very end of Init, so if either special product is missing Init returns early
    /// and retries the whole block on the next call; the flag and close time above it are refreshed
    /// on every call.
    /// </summary>
    bool m_bInit;
    public void Init()
    {
        m_DbShopFlag = GData.PlayerParams.m_DBShopFlag;
        m_lCloseTime = m_DbShopFlag.lCloseTime;

        if (!m_bInit)
        {
            aBlessProduct = GData.PlayerParams.GetSpecialProduct(9100);
            if(aBlessProduct == null)
            {
                return;
            }
            var Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aBlessProduct.uShopItemID);
            m_BlessingItemPic.LoadAndSetIconExbyItemIcon(Data.pIcon, Data.pPath);

            // Below 30 the count is wrapped in NGUI red colour markup, e.g. 12 points gives
            // "[FF0000]12[-]/30".
            if (m_DbShopFlag.nBlessingPoint >= 30)
                m_BlessingPoint.text = "30/30";
            else
                m_BlessingPoint.text = "[FF0000]" + m_DbShopFlag.nBlessingPoint.ToString() + "[-]/30";

            // Going through a percentage and back makes the fill equal points/30: 12 points gives
            // 40, then 0.4.
            float fPercent = m_DbShopFlag.nBlessingPoint * 100f / 30f;
            m_BlessingPointBar.fillAmount = fPercent / 100f;

            aLuckyProduct = GData.PlayerParams.GetSpecialProduct(9101);
            if (aLuckyProduct == null)
            {
                return;
            }
            Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aLuckyProduct.uShopItemID);
            m_LuckyItemPic.LoadAndSetIconExbyItemIcon(Data.pIcon, Data.pPath);

            if (m_DbShopFlag.nLuckyPoint >= 30)
                m_LuckyPoint.text = "30/30";
            else
                m_LuckyPoint.text = "[FF0000]" + m_DbShopFlag.nLuckyPoint.ToString() + "[-]/30";

            fPercent = m_DbShopFlag.nLuckyPoint * 100f / 30f;
            // A negative lucky point is clamped to an empty bar; the same negative value marks the
            // lucky gift as sold out.
            m_LuckyPointBar.fillAmount = fPercent < 0f ? 0f : fPercent / 100f;

            m_LuckyItemSoleOut.gameObject.SetActive(m_DbShopFlag.nLuckyPoint < 0);
            // Turning off the collider stops press events, so a sold-out lucky gift can't start
            // OpenHeroDetail2.
            m_GetLuckyGiftBtn.collider.enabled = m_DbShopFlag.nLuckyPoint >= 0;

            // Slots are built only on the first complete Init, so later ObjShow calls replace
            // aRandomProductData but leave the existing slots as they are.
            CreateShopObj();

            m_bInit = true;
        }
    }

    public void ObjShow(bool bShow, TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // Passing null re-screens the list already held instead of replacing it.
            aRandomProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) :
                MainScreen.self.ScreeningProducts(aRandomProductData);

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(3701, "mainscreen_title", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM");

            // Init runs after aRandomProductData is set because CreateShopObj looks up slot
            // products in it.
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

    List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA> aRandomProductData = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>();
    Dictionary<uint, RandomShopObj> m_ShopObjList = new Dictionary<uint, RandomShopObj>();
    void CreateShopObj()
    {
        // The quantity picker is loaded lazily and parented to this window at z -100; its SetData
        // is handed to each slot as a callback.
        if (m_SelectNumWnd == null)
        {
            m_SelectNumWnd = GData.dataLoadManager.LoadObject("SelectNumWnd", "ResGUI/ShopWnd/").GetComponent<SelectNumWnd>();
            m_SelectNumWnd.transform.parent = transform;
            m_SelectNumWnd.transform.localPosition = new Vector3(0f, 0f, -100);
            m_SelectNumWnd.transform.eulerAngles = Vector3.zero;
            m_SelectNumWnd.transform.localScale = Vector3.one;
            m_SelectNumWnd.gameObject.SetActive(true);
        }
        

        // Slot i takes the product whose ID matches uItemIDs[i] and sits at m_ShopObjPos[i], so
        // the position array must be at least as long as uItemIDs. If no product matches, Find
        // returns null and null is passed on. The dictionary is keyed by slot index, and Add would
        // throw on a second run, which m_bInit prevents.
        for(int i = 0 ; i < m_DbShopFlag.uItemIDs.Length ; ++ i)
        {
            var product = aRandomProductData.Find(x => { return x.uShopProductID == m_DbShopFlag.uItemIDs[i]; });
            m_ShopObjList.Add((uint)i, RandomShopObj.Create(m_ShopObjPos[i], product, m_SelectNumWnd.SetData, 4, (uint)i));
        }
    }

    /// <summary>
    /// Any previous animation is destroyed first, so only one exists at a time. The back keys stay
    /// hidden until CloseDrawCardAnim, which is passed as the animation's close callback.
    /// </summary>
    public void M2C_DrawCard(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroDBData)
    {
        if (m_DrawCardAnim != null)
            GameObject.Destroy(m_DrawCardAnim.gameObject);

        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0, 0, -450),heroDBData, CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }

    /// <summary>
    /// Shared by both meter buttons and their coroutines; only one coroutine runs at a time because
    /// each press stops all others.
    /// </summary>
    bool m_bDragState;
    bool m_bPressState;
    /// <summary>
    /// Clearing the press flag ends the coroutine loop, and the drag flag then stops the tap from
    /// claiming the gift.
    /// </summary>
    private void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
        m_bDragState = true;
    }

    /// <summary>
    /// Press-down restarts the timer coroutine by name; release only clears m_bPressState, which
    /// the coroutine notices at its next frame check.
    /// </summary>
    private void OnPressEvt1(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state)
        {
            m_bDragState = false;
            StopAllCoroutines();
            StartCoroutine("OpenHeroDetail1");
        }
    }

    private void OnPressEvt2(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state)
        {
            m_bDragState = false;
            StopAllCoroutines();
            StartCoroutine("OpenHeroDetail2");
        }
    }

    /// <summary>
    /// Checks at the end of each frame while the button is held. A started touch drag exits with no
    /// action. Holding for 0.3 seconds or more opens the item tip for product 9100 and exits
    /// without claiming. Releasing earlier leaves the loop and, if no drag happened, claims:
    /// release at 0.1 s calls GetBlessingGift, while holding 0.3 s shows only the tip.
    /// </summary>
    IEnumerator OpenHeroDetail1()
    {
        float fStartTime = Time.time;
        while (m_bPressState)
        {
            if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
            {
                yield break;
            }

            if (Time.time - fStartTime >= 0.3f)
            {
                aBlessProduct = GData.PlayerParams.GetSpecialProduct(9100);
                if (aBlessProduct == null)
                {
                    yield break;
                }
                var itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aBlessProduct.uShopItemID);

                // The tip window is created on first use and reactivated afterwards; equipment
                // items use SetEquipData, all other types use SetItemData.
                if (ItemTipWnd.m_Self == null)
                {
                    ItemTipWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -300), true);
                    if (itemData.cType != (uint)TELRELIN.GameData._ITEMDATA_.TYPE.EQUIP_T)
                    {
                        ItemTipWnd.m_Self.SetItemData(itemData);
                    }
                    else
                    {
                        ItemTipWnd.m_Self.SetEquipData(itemData);
                    }
                }
                else
                {
                    NGUITools.SetActive(ItemTipWnd.m_Self.gameObject, true);
                    if (itemData.cType != (uint)TELRELIN.GameData._ITEMDATA_.TYPE.EQUIP_T)
                    {
                        ItemTipWnd.m_Self.SetItemData(itemData);
                    }
                    else
                    {
                        ItemTipWnd.m_Self.SetEquipData(itemData);
                    }
                }
                // Registers the tip with the back-key stack so the back button can close it.
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);

                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (!m_bDragState)
        {
            GetBlessingGift();
        }
    }

    /// <summary>
    /// Same press logic as OpenHeroDetail1, but for lucky product 9101 and GetLuckyGift.
    /// </summary>
    IEnumerator OpenHeroDetail2()
    {
        float fStartTime = Time.time;
        while (m_bPressState)
        {
            if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
            {
                yield break;
            }

            if (Time.time - fStartTime >= 0.3f)
            {
                aLuckyProduct = GData.PlayerParams.GetSpecialProduct(9101);
                if (aLuckyProduct == null)
                {
                    yield break;
                }
                var itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aLuckyProduct.uShopItemID);

                if (ItemTipWnd.m_Self == null)
                {
                    ItemTipWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -300), true);
                    if (itemData.cType != (uint)TELRELIN.GameData._ITEMDATA_.TYPE.EQUIP_T)
                    {
                        ItemTipWnd.m_Self.SetItemData(itemData);
                    }
                    else
                    {
                        ItemTipWnd.m_Self.SetEquipData(itemData);
                    }
                }
                else
                {
                    NGUITools.SetActive(ItemTipWnd.m_Self.gameObject, true);
                    if (itemData.cType != (uint)TELRELIN.GameData._ITEMDATA_.TYPE.EQUIP_T)
                    {
                        ItemTipWnd.m_Self.SetItemData(itemData);
                    }
                    else
                    {
                        ItemTipWnd.m_Self.SetEquipData(itemData);
                    }
                }
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);

                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (!m_bDragState)
        {
            GetLuckyGift();
        }
    }

    void GetBlessingGift()
    {
        // Fewer than 30 points only shows note 3706 and never opens the purchase dialog.
        if (m_DbShopFlag.nBlessingPoint < 30)
        {
            GeneralWnd<AlertWnd>.m_Self = null;
            MainScreen.SendNote(3706);
            return;
        }

        // The confirmation text is built from the fixed cost of 30 and the item's name;
        // BuyBlessingGift runs only if the player confirms.
        var Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aBlessProduct.uShopItemID);
        AlertYesNo.Create(
            GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
            string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3707), 30u, Data.pName),
            BuyBlessingGift);
    }

    void GetLuckyGift()
    {
        // Also catches the negative sold-out value, though the disabled collider normally prevents
        // a press in that state.
        if (m_DbShopFlag.nLuckyPoint < 30)
        {
            GeneralWnd<AlertWnd>.m_Self = null;
            MainScreen.SendNote(3711);
            return;
        }

        var Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(aLuckyProduct.uShopItemID);
        AlertYesNo.Create(
            GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
            string.Format(TELRELIN.GameData._STRINGDATA_.GetString(3712), 30u, Data.pName),
            BuyLuckyGift);
    }

    /// <summary>
    /// Sends a one-unit purchase of shop 9100 in OTHER currency. Points are not changed locally;
    /// m_DbShopFlag is re-read from player params on the next Init.
    /// </summary>
    void BuyBlessingGift()
    {
        // 購入
        var buy = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem();
        buy.cCurrency = (byte)TELRELIN.GameData._Currencys_.OTHER;
        buy.uCount = 1;
        buy.uShopID = 9100;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(buy);
    }

    /// <summary>
    /// Same purchase as BuyBlessingGift, for lucky shop 9101.
    /// </summary>
    void BuyLuckyGift()
    {
        // 購入
        var buy = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem();
        buy.cCurrency = (byte)TELRELIN.GameData._Currencys_.OTHER;
        buy.uCount = 1;
        buy.uShopID = 9101;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(buy);
    }
}
