/*
 * Acts as the shop hub. Start wires its buttons and shows or hides each one from system switch
 * flags, player level and the random shop's close time. The shop buttons call MainScreen's
 * Get*ShopData methods. The Open*Wnd methods take a product array, load the matching shop window
 * under MainScreen, show it with that data and hide this hub. Each opening records a
 * SHOP_STREET_WND pairing on MainScreen's back-key stack, and ObjShow toggles the hub and sets its
 * title and background when it is shown.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;

public class ShopStreetWnd : GeneralWnd<ShopStreetWnd> {


    public UnityEngine.GameObject m_DrawCardBtn;
    public UnityEngine.GameObject m_BuyShopBtn;
    public UnityEngine.GameObject m_CharmShopBtn;
    public UnityEngine.GameObject m_PVPShopBtn;
    public UnityEngine.GameObject m_PVEShopBtn;
    public UnityEngine.GameObject m_BuyPointBtn;
    public UnityEngine.GameObject m_RandomShopBtn;

    public BuyShopWnd m_BuyShopWnd;
    public CharmShopWnd m_CharmShopWnd;
    public PvPShopWnd m_PvPShopWnd;
    public PvEShopWnd m_PvEShopWnd;
    public RandomShopWnd m_RandomShopWnd;

    void Start()
    {
        // Draw card and buy point use this class's handlers; the five shop buttons call MainScreen
        // directly.
        UIEventListener.Get(m_DrawCardBtn).onClick += OpenDrawCardWnd;
        UIEventListener.Get(m_BuyPointBtn).onClick += OpenBuyPointWnd;

        UIEventListener.Get(m_BuyShopBtn).onClick += MainScreen.self.GetPointShopData;
        UIEventListener.Get(m_CharmShopBtn).onClick += MainScreen.self.GetCharmSShopData;
        UIEventListener.Get(m_PVPShopBtn).onClick += MainScreen.self.GetPVPShopData;
        UIEventListener.Get(m_PVEShopBtn).onClick += MainScreen.self.GetPVEShopData;
        UIEventListener.Get(m_RandomShopBtn).onClick += MainScreen.self.GetRandomShopData;

        // Buy point and the PvP and PvE stores depend on server switch flags. Charm is always
        // shown in CH and otherwise needs its flag. PvP also needs level 10 or more and PvE 30 or
        // more, so level 10 shows PvP and level 9 does not. The random shop shows while lCloseTime
        // is not before server time. All of these are evaluated once, when Start runs.
        m_BuyPointBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.fBuyPoint));
        m_CharmShopBtn.SetActive((GData.CheckCountry_CH()) || (!GData.CheckCountry_CH() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.fCharmShop)));
        m_PVPShopBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.fPvPStore) && !(GData.PlayerParams.m_SelfData.nLevel < 10));
        m_PVEShopBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.fPvEStore) && !(GData.PlayerParams.m_SelfData.nLevel < 30));
        m_RandomShopBtn.SetActive(GData.PlayerParams.m_DBShopFlag.lCloseTime >= GData.PlayerParams.GetServerTimeTicks());
    }

    /// <summary>
    /// SetActive is called only when the state actually changes. Showing also sets MainScreen's
    /// title and background for the hub.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            MainScreen.self.ChangeTitleAndBg(1287, "mainscreen_title", "mainscreen_bg", "ui01");
            if (this.gameObject.activeSelf == false)
            {
                this.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void OpenDrawCardWnd(UnityEngine.GameObject go)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.DRAW_CARD_WND);
        MainScreen.self.OpenDrawCardWnd(true);
        m_Self.ObjShow(false);
    }

    /// <summary>
    /// Loads a new BuyShopWnd on each call and parents it to MainScreen, offset -100 on z from
    /// MainScreen's position. It then passes the products and hides the hub. The charm, PvP and PvE
    /// methods below follow the same steps with their own prefab and back-key type.
    /// </summary>
    public void OpenBuyShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.BUY_SHOP_WND);

        m_BuyShopWnd = GData.dataLoadManager.LoadObject("BuyShopWnd", "ResGUI/ShopWnd/").GetComponent<BuyShopWnd>();
        m_BuyShopWnd.transform.parent = MainScreen.self.transform;
        m_BuyShopWnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_BuyShopWnd.gameObject, true);

        m_BuyShopWnd.ObjShow(true,aProductDatas);

        if (ShopStreetWnd.m_Self != null)
        {
            ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

    public void OpenCharmShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.CHARM_SHOP_WND);

        m_CharmShopWnd = GData.dataLoadManager.LoadObject("CharmShopWnd", "ResGUI/CharmShopWnd/").GetComponent<CharmShopWnd>();
        m_CharmShopWnd.transform.parent = MainScreen.self.transform;
        m_CharmShopWnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_CharmShopWnd.gameObject, true);

        m_CharmShopWnd.ObjShow(true, aProductDatas);

        if (ShopStreetWnd.m_Self != null)
        {
            ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

    public void OpenPVPShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.PVP_WND_SHOP);

        m_PvPShopWnd = GData.dataLoadManager.LoadObject("PvPShopWnd", "ResGUI/MapWnd/").GetComponent<PvPShopWnd>();
        m_PvPShopWnd.transform.parent = MainScreen.self.transform;
        m_PvPShopWnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_PvPShopWnd.gameObject, true);

        m_PvPShopWnd.ObjShow(true, aProductDatas);

        if (ShopStreetWnd.m_Self != null)
        {
            ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

    public void OpenPVEShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.PVE_SHOP_WND);

        m_PvEShopWnd = GData.dataLoadManager.LoadObject("PvEShopWnd", "ResGUI/MapWnd/").GetComponent<PvEShopWnd>();
        m_PvEShopWnd.transform.parent = MainScreen.self.transform;
        m_PvEShopWnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_PvEShopWnd.gameObject, true);

        m_PvEShopWnd.ObjShow(true, aProductDatas);

        if (ShopStreetWnd.m_Self != null)
        {
            ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

    public void OpenRandomShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        // 31 means all five draw-point bits from ShopObj are set (1+2+4+8+16), so every pack has
        // been claimed. An alert replaces the shop, and its callback opens the main window.
        if (GData.PlayerParams.m_DBShopFlag.lGetFlag == 31)
        {
            string strAllPacksClaimed = string.Format(_STRINGDATA_.GetString(3705u), _STRINGDATA_.GetString(3701u));
            AlertWnd.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), strAllPacksClaimed, MainScreen.self.OpenMainWnd, false);
            return;
        }

        // Same close-time test as the button visibility in Start, checked again here when the shop
        // is actually opened.
        if (GData.PlayerParams.m_DBShopFlag.lCloseTime < GData.PlayerParams.GetServerTimeTicks())
        {
            string strRandomShopNotTime = string.Format(_STRINGDATA_.GetString(3702u), _STRINGDATA_.GetString(3701u));
            AlertWnd.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), strRandomShopNotTime, MainScreen.self.OpenMainWnd, false);
            return;
        }

        // The back-key entry is added only when no window is held, and this must be tested before
        // DestroyImmediate. Unity's == treats a destroyed object as null, so a check placed after
        // it would always pass. Reopening therefore adds no second entry.
        if (m_RandomShopWnd == null)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.RANDOMSHOP_WND);
        }
        
        if (m_RandomShopWnd != null)
        {
            // The old instance is destroyed at once, so only the new one exists under MainScreen.
            DestroyImmediate(m_RandomShopWnd.gameObject);
        }

        m_RandomShopWnd = GeneralWnd<RandomShopWnd>.Create("RandomShopWnd", "ResGUI/RandomShopWnd/",false);
        m_RandomShopWnd.transform.parent = MainScreen.self.transform;
        m_RandomShopWnd.transform.position = MainScreen.self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_RandomShopWnd.gameObject, true);

        m_RandomShopWnd.ObjShow(true, aProductDatas);

        if (ShopStreetWnd.m_Self != null)
        {
           ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

    /// <summary>
    /// Opens the buy point window, then records the back-key pairing and hides the hub.
    /// </summary>
    public void OpenBuyPointWnd(UnityEngine.GameObject go)
    {
        MainScreen.self.CreateAndOpenBuyPointWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.BUY_POINT_WND);

        if (ShopStreetWnd.m_Self != null)
        {
            ShopStreetWnd.m_Self.ObjShow(false);
        }
    }

}
