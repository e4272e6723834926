/*
 * Shows one shop entry as an NGUI row: Create loads the ShopObj prefab under a parent, and SetData
 * fills the name, description, icon, price and currency indicator from a DB_SHOP_ITEM_DATA record.
 * Start runs after Create returns and binds the buy and item buttons to IsBuyShopItem and
 * IsShowItemData. Buying a non-item product opens a yes/no confirmation whose yes callback,
 * BuyShopItem, posts a count-1 C2M_BuyShopItem packet. Item products are handed to the caller's
 * OpenSelectNumWnd delegate instead. m_ShopData, m_CurrencyType and m_Index hold the state these
 * handlers share.
 */
using UnityEngine;
using System.Text;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using static TELRELIN.Utility;
using Oblefen.Tasks;

public class ShopObj : GeneralWnd<ShopObj> {

    public UILabel m_ItemName;
    public UILabel m_ItemComment;
    public UnityEngine.GameObject m_BuyBtn;
    public UILabel m_Price;
    public UISprite m_Icon;
    public UnityEngine.GameObject m_New;
    public UnityEngine.GameObject m_ItemBtn;
    public UISprite m_PvEPointIcon;
    public UISprite m_CurrencyPic;
    public UnityEngine.GameObject[] m_Currency;
    public UIImageButton m_BuyPic;

    /// <summary>
    /// Slot index passed to Create, 0 by default. SetData uses it to pick which draw-point flag bit
    /// applies, and IsBuyShopItem forwards it to m_OpenSelectNumWnd.
    /// </summary>
    public uint m_Index;
    /// <summary>
    /// Currency this row is sold in, assigned by Create after SetData. CheckEnoughCurrency and
    /// IsBuyShopItem branch on it, and BuyShopItem sends it as cCurrency.
    /// </summary>
    byte m_CurrencyType;
    /// <summary>
    /// Record shown by this row, stored by SetData. Its item ID, product type, price, limit and
    /// product ID drive every click handler.
    /// </summary>
    DB_SHOP_ITEM_DATA m_ShopData;

    /// <summary>
    /// Receives the row's record, currency and index when IsBuyShopItem reaches its final else
    /// branch.
    /// </summary>
    public delegate void OpenSelectNumWnd(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex);

    public OpenSelectNumWnd m_OpenSelectNumWnd;

    /// <summary>
    /// Binds the click handlers and picks the buy button's sprites by country. The CH and TI checks
    /// load sprites from their own word atlases and other countries use ui06. Normal and hover
    /// share one sprite while pressed uses another, and only the TI branch also replaces the PvE
    /// point icon.
    /// </summary>
    void Start()
    {
        // Plain assignment replaces any handler already on the listener's onClick rather than
        // adding to it.
        UIEventListener.Get(m_BuyBtn).onClick = this.IsBuyShopItem;
        UIEventListener.Get(m_ItemBtn).onClick = this.IsShowItemData;
        if (GData.CheckCountry_CH()) {
            m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ch", "uiWordForCH", true); 
            m_BuyPic.normalSprite = "buy_ch";
            m_BuyPic.hoverSprite = "buy_ch";
            m_BuyPic.pressedSprite = "Buying_ch";
        }
        else if (GData.CheckCountry_TI()) {
            m_PvEPointIcon.LoadAndSetIconExbyAtlas("PvEPoint_ti", "uiWordForTI", true); 
			m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ti", "uiWordForTI", true); 
            m_BuyPic.normalSprite = "buy_ti";
            m_BuyPic.hoverSprite = "buy_ti";
            m_BuyPic.pressedSprite = "Buying_ti";
        } else {
			m_BuyPic.target.LoadAndSetIconExbyAtlas("buybtn", "ui06", true); 
            m_BuyPic.normalSprite = "buybtn";
            m_BuyPic.hoverSprite = "buybtn";
            m_BuyPic.pressedSprite = "buybtn_shine";
        }
    }


    /// <summary>
    /// Loads the prefab, parents it at local origin, activates it and fills it. SetData receives
    /// CurrencyType as a parameter, so assigning m_CurrencyType only afterwards does not change
    /// what SetData shows.
    /// </summary>
    public static ShopObj Create(Transform Parent, DB_SHOP_ITEM_DATA ShopData, OpenSelectNumWnd OpenSelectNumWnd,byte CurrencyType,uint uIndex = 0)
    {
        UnityEngine.GameObject lMyselfObj = GData.dataLoadManager.LoadObject("ShopObj", "ResGUI/ShopWnd/");
        ShopObj lPropObj = lMyselfObj.GetComponent<ShopObj>();
        lMyselfObj.transform.parent = Parent;
        lMyselfObj.transform.localPosition = new Vector3(0, 0, 0);
        NGUITools.SetActive(lMyselfObj, true);
        

        lPropObj.SetData(ShopData,CurrencyType, uIndex);
        lPropObj.m_OpenSelectNumWnd = OpenSelectNumWnd;
        lPropObj.m_CurrencyType = CurrencyType;

        return lPropObj;
    }

    /// <summary>
    /// Chooses the icon source by product type. ITEM looks up _ITEMDATA_, ENERGY and ITEM_1 use
    /// fixed icons, and any other type looks up _SPECIALITEMDATA_. An empty pIcon falls back to a
    /// fixed default icon name.
    /// </summary>
    void SetData(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex = 0)
    {
        m_Index = uIndex;

        m_ShopData = ShopData;

        m_ItemName.text = m_ShopData.pShopProductName;
        m_ItemComment.text = m_ShopData.pShopProductContent;

        if (ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
        {
            _ITEMDATA_ lItmeData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ShopData.uShopItemID);
            // A missing item record returns here, before price, currency indicators and the
            // draw-point check are applied, so those keep their prefab state.
            if (lItmeData == null)
            {
                return;
            }
            m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(lItmeData.pIcon) ? "eq51043A" : lItmeData.pIcon, lItmeData.pPath);
        }
        else if (ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ENERGY)
        {
            m_Icon.LoadAndSetIconExbyItemIcon("si00007", "item_icon");
        }
        else if (ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM_1)
        {
            m_Icon.LoadAndSetIconExbyItemIcon("si00008", "item_icon");
        }
        else
        {
            _SPECIALITEMDATA_ lItmeData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(ShopData.uShopItemID);
            if (lItmeData == null)
            {
                return;
            }
            m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(lItmeData.pIcon) ? "eq51043A" : lItmeData.pIcon, lItmeData.pPath);
        }

        // Every indicator is hidden first so that at most one, chosen by CurrencyType, is visible.
        // POINT and DRAW_POINT share slot 0, CHARM uses 1, PvP 2 and PvE 3, so m_Currency needs at
        // least four entries. An unlisted currency leaves all indicators hidden and m_Price
        // unchanged.
        for (int i = 0; i < m_Currency.Length; i++)
        {
            NGUITools.SetActive(m_Currency[i], false);
        }

        switch (CurrencyType)
        {
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_POINT:
            case (byte)ShopCurrencyTypeID.SHOP_DRAW_POINT:
                m_Price.text = m_ShopData.uShopProductPrice.ToString();
                NGUITools.SetActive(m_Currency[0], true);

                // On JP the point currency picture is hidden while the price text still shows.
                if (GData.CheckCountry_JP()) {
                    m_CurrencyPic.gameObject.SetActive(false); 
                }                

                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_CHARM:

                m_Price.text = m_ShopData.uShopProductPrice.ToString();
                NGUITools.SetActive(m_Currency[1], true);

                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVP:
                m_Price.text = m_ShopData.uShopProductPrice.ToString();
                NGUITools.SetActive(m_Currency[2], true);
                
                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVE:
                m_Price.text = m_ShopData.uShopProductPrice.ToString();
                NGUITools.SetActive(m_Currency[3], true);
                
                break;
        }

        //随机包回显
        if (CurrencyType == (byte)ShopCurrencyTypeID.SHOP_DRAW_POINT)
        {
            // Each draw-point slot maps to one bit of lGetFlag: hero 1, item_100 2, item_105 4,
            // equip50 8 and equip60 16. A set bit hides the buy button on that row. For example,
            // lGetFlag 5 (1|4) hides it on the hero and item_105 rows only.
            switch (uIndex)
            {
                case (uint)DBShopFlagID.DB_SHOP_FLAG_HERO:
                    if ((GData.PlayerParams.m_DBShopFlag.lGetFlag & 1) != 0)
                    {
                        m_BuyPic.gameObject.SetActive(false);
                    }
                    break;
                case (uint)DBShopFlagID.DB_SHOP_FLAG_ITEM_100:
                    if ((GData.PlayerParams.m_DBShopFlag.lGetFlag & 2) != 0)
                    {
                        m_BuyPic.gameObject.SetActive(false);
                    }
                    break;
                case (uint)DBShopFlagID.DB_SHOP_FLAG_ITEM_105:
                    if ((GData.PlayerParams.m_DBShopFlag.lGetFlag & 4) != 0)
                    {
                        m_BuyPic.gameObject.SetActive(false);
                    }
                    break;
                case (uint)DBShopFlagID.DB_SHOP_FLAG_EQUIP50:
                    if ((GData.PlayerParams.m_DBShopFlag.lGetFlag & 8) != 0)
                    {
                        m_BuyPic.gameObject.SetActive(false);
                    }
                    break;
                case (uint)DBShopFlagID.DB_SHOP_FLAG_EQUIP60:
                    if ((GData.PlayerParams.m_DBShopFlag.lGetFlag & 16) != 0)
                    {
                        m_BuyPic.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the item tip for this row's item, reusing the ItemTipWnd singleton when it exists and
    /// creating it otherwise. Equipment goes through SetEquipData and everything else through
    /// SetItemData. Nothing happens when uShopItemID has no _ITEMDATA_ record, since the is test is
    /// false for null, or when the product is ENERGY or ITEM_1. Each shown tip registers
    /// ITEM_TIP_WND with the back-key stack.
    /// </summary>
    public void IsShowItemData(UnityEngine.GameObject obj)
    {
        _ITEMDATA_ lItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShopData.uShopItemID);

        if (lItemData is _ITEMDATA_)
        {
            if ((m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM_1) && (m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ENERGY))
            {
                if (GeneralWnd<ItemTipWnd>.m_Self == null)
                {
                    // The lines that follow reach the new window through m_Self right after
                    // Create, so they rely on Create having set it.
                    ItemTipWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -300), true);

                    if (lItemData.cType != (int)ItemTypeID.ITEM_EQUIP_TYPE)
                    {
                        GeneralWnd<ItemTipWnd>.m_Self.SetItemData(lItemData);
                    }
                    else
                    {
                        GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(lItemData);
                    }
                }
                else
                {
                    NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);
                    if (lItemData.cType != (int)ItemTypeID.ITEM_EQUIP_TYPE)
                    {
                        GeneralWnd<ItemTipWnd>.m_Self.SetItemData(lItemData);
                    }
                    else
                    {
                        GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(lItemData);
                    }
                }

                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
            }
        }
    }

    /// <summary>
    /// Compares the price with the balance of m_CurrencyType, and an equal amount passes: price 100
    /// against balance 100 does nothing. A shortfall in points opens the charge flow. Shortfalls in
    /// charm, PvP or PvE points show a note. No result is returned, and other currency types are
    /// not checked.
    /// </summary>
    public void CheckEnoughCurrency()
    {
        switch (m_CurrencyType)
        {
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_POINT:
                if (m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
                {
                    MainTask.m_MainTask.GoToChargePoint();
                }
                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_CHARM:
                if (m_ShopData.uShopProductPrice > GData.PlayerParams.m_SelfData.nCharms)
                {
                    MainScreen.SendNote((uint)_STRDEFINEDATA.ID.SHOP_NOT_ENOUGH_CHARM);
                }
                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVP:
                if (m_ShopData.uShopProductPrice > GData.PlayerParams.m_MyPvPBattleData.iPvPPoint)
                {
                    MainScreen.SendNote((uint)_STRDEFINEDATA.ID.SHOP_NOT_ENOUGH_PVP);
                }
                break;
            case (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVE:
                if (m_ShopData.uShopProductPrice > GData.PlayerParams.m_MyPvEBattleData.iPvEPoint)
                {
                    MainScreen.SendNote((uint)_STRDEFINEDATA.ID.SHOP_NOT_ENOUGH_PVE);
                }
                break;
        }
    }

    /// <summary>
    /// Routes a buy click. Hero products open the hero purchase window. Non-ITEM products priced in
    /// points, charm, PvP or PvE get a yes/no confirmation wired to BuyShopItem. ITEM products, and
    /// any other currency including DRAW_POINT, go to m_OpenSelectNumWnd. The early return applies
    /// to every product type whenever uShopItemID has no _ITEMDATA_ record.
    /// </summary>
    public void IsBuyShopItem(UnityEngine.GameObject Obj)
    {
        _ITEMDATA_ lItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShopData.uShopItemID);

        if (lItemData  == null)
        {
            return;
        }

        if (m_ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_HERO)
        {
            // The window is opened first because the next line reaches it through its m_Self.
            MainScreen.self.OpenBuyShopHeroWnd();
            GeneralWnd<BuyShopheroData>.m_Self.UpdateHero(m_ShopData);
        }
        else
        {
            if (m_CurrencyType == (byte)ShopCurrencyTypeID.SHOP_CURRENCY_POINT && m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
            {
                
                // ENERGY and ITEM_1 check the point balance before any dialog and open the charge
                // flow instead when short. Their message adds a limit line from GetHeroLimit
                // (ENERGY) or GetItemLimit (ITEM_1), and a bought-over-limit line; 2 bought of
                // limit 5 reads 2/5.
                if (m_ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ENERGY)
                {
                    if (m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
                    {
                        MainTask.m_MainTask.GoToChargePoint();
                        return;
                    }

                    string strPrice = string.Format(_STRINGDATA_.GetString(2022u), m_ShopData.uShopProductPrice);

                    string lstr = string.Format(_STRINGDATA_.GetString(4923u), strPrice, m_ShopData.pShopProductName) + "\n" +
                        _STRINGDATA_.GetString(1229u) + GData.PlayerParams.GetHeroLimit() + "\n" +
                        _STRINGDATA_.GetString(1230u) + GData.PlayerParams.GetShopItemNum(m_ShopData.uShopProductID) + '/' +
                        m_ShopData.uShopProductLimit;
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), lstr, BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);
                }
                else if (m_ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM_1)
                {
                    if (m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
                    {
                        MainTask.m_MainTask.GoToChargePoint();
                        return;
                    }
                    string strPrice = string.Format(_STRINGDATA_.GetString(2022u), m_ShopData.uShopProductPrice);

                    string lstr = string.Format(_STRINGDATA_.GetString(4923u), strPrice, m_ShopData.pShopProductName) + "\n" +
                        _STRINGDATA_.GetString(1229u) + GData.PlayerParams.GetItemLimit() + "\n" +
                        _STRINGDATA_.GetString(1230u) + GData.PlayerParams.GetShopItemNum(m_ShopData.uShopProductID) + '/' +
                        m_ShopData.uShopProductLimit;
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), lstr, BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);
                }
                else
                {
                    // For other point products, non-JP builds prefix the name with "1" and string
                    // 4905, while JP uses the name alone. The charm, PvP and PvE branches below
                    // repeat this with price formats 2023, 2024 and 2025.
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), !GData.CheckCountry_JP() ? string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2022u), m_ShopData.uShopProductPrice), "1" + _STRINGDATA_.GetString(4905u) + m_ShopData.pShopProductName) : string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2022u), m_ShopData.uShopProductPrice), m_ShopData.pShopProductName), BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);
                }

            }
            else if (m_CurrencyType == (byte)ShopCurrencyTypeID.SHOP_CURRENCY_CHARM && m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), !GData.CheckCountry_JP() ? string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2023u), m_ShopData.uShopProductPrice), "1" + _STRINGDATA_.GetString(4905u) + m_ShopData.pShopProductName) : string.Format(_STRINGDATA_.GetString(4923u),string.Format(_STRINGDATA_.GetString(2023u), m_ShopData.uShopProductPrice), m_ShopData.pShopProductName), BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);

            }
            else if (m_CurrencyType == (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVP && m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), !GData.CheckCountry_JP() ? string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2024u), m_ShopData.uShopProductPrice), "1" + _STRINGDATA_.GetString(4905u) + m_ShopData.pShopProductName) : string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2024u), m_ShopData.uShopProductPrice), m_ShopData.pShopProductName), BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);

            }
            else if (m_CurrencyType == (byte)ShopCurrencyTypeID.SHOP_CURRENCY_PVE && m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), !GData.CheckCountry_JP() ? string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2025u), m_ShopData.uShopProductPrice), "1" + _STRINGDATA_.GetString(4905u) + m_ShopData.pShopProductName) : string.Format(_STRINGDATA_.GetString(4923u), string.Format(_STRINGDATA_.GetString(2025u), m_ShopData.uShopProductPrice), m_ShopData.pShopProductName), BuyShopItem, null, string.Empty, string.Empty, false, false, false, false);

            }
            else
            {
                // Reached by ITEM products and by currencies not matched above, leaving the next
                // step to the caller's delegate.
                m_OpenSelectNumWnd(m_ShopData, m_CurrencyType,m_Index);
            }
        }
        

        
    }

     /// <summary>
     /// Yes callback of the confirmation dialogs. It runs CheckEnoughCurrency, then requests one
     /// unit of uShopProductID in m_CurrencyType.
     /// </summary>
     void BuyShopItem()
    {
         CheckEnoughCurrency();
         NetworkTask.PostPacket(new C2M_BuyShopItem()
         {
             cCurrency = m_CurrencyType,
             uCount = 1,
             uShopID = m_ShopData.uShopProductID
         });
    }

     void BuyPvPShopItem()
     {
         NetworkTask.PostPacket(new C2M_BuyPvPArticle()
         {
             playerPvPData = GData.PlayerParams.m_MyPvPBattleData, 
             iCount  = 1,
             iArticleID = (int)m_ShopData.uShopProductID
         });
     }

     void BuyPvEShopItem()
     {
         NetworkTask.PostPacket(new C2M_BuyPvEArticle()
         {
             iCount = 1,
             iArticleID = (int)m_ShopData.uShopProductID
         });
     }





}
