/*
 * Drives one cell of the random shop: Create loads the prefab, and SetData fills in the price,
 * icon and sold-out state for a single shop product. Start runs later under Unity and hooks the
 * buy button to IsBuyShopItem. For currency type 4 a click first compares the price with the
 * player's points. Non-item products go through a yes/no confirmation before BuyShopItem posts a
 * C2M_BuyShopItem packet. Item products are handed to the OpenSelectNumWnd callback that the
 * caller passed to Create.
 */
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using TELRELIN.NetworkTasks;
using UnityEngine;
using GameData = TELRELIN.GameData;

/// <summary>
/// 商城內的內容須知
/// </summary>
public class RandomShopObj : MonoBehaviour {
    public GameObject m_BuyBtn;
    public GameObject m_SaleOut;
    public GameObject m_PriceObj;
    public UISprite m_Icon;
    public UILabel m_OriginalPrice;
    public UILabel m_Price;
    /// <summary>
    /// Slot index within the shop; for currency type 4 it selects which bit of the shop flag marks
    /// this cell sold out.
    /// </summary>
    public uint m_Index;

    /// <summary>
    /// 購買幣別
    /// </summary>
    private byte m_CurrencyType;

    private DB_SHOP_ITEM_DATA m_ShopData = null;

    public delegate void OpenSelectNumWnd(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex);

    /// <summary>
    /// Set by Create after SetData; it must be set before a click on an item product, because
    /// IsBuyShopItem calls it without a null check.
    /// </summary>
    public OpenSelectNumWnd m_OpenSelectNumWnd;

	void Start () {
	    // Uses plain assignment, so it replaces any click handler already on the button.
	    UIEventListener.Get(m_BuyBtn).onClick = IsBuyShopItem;
        if (GData.CheckCountry_JP())
        {
            m_SaleOut.GetComponent<UISprite>()
                .LoadAndSetIconExbyAtlas("SoldOut_JP", "uiWordForJP", true);
        }
        else
        {
            m_SaleOut.GetComponent<UISprite>()
            .LoadAndSetIconExbyAtlas("Sale_Out", "ui08", true);
        }
	}

    /// <summary>
    /// SetData runs before the callback and currency fields are assigned, so SetData reads the
    /// currency from its parameter, not from m_CurrencyType.
    /// </summary>
    public static RandomShopObj Create(Transform Parent, DB_SHOP_ITEM_DATA ShopData, OpenSelectNumWnd OpenSelectNumWnd, byte CurrencyType, uint uIndex = 0)
    {
        var uRandomShopObj = GData.dataLoadManager.LoadObject("RandomShopObj", "ResGUI/RandomShopWnd/").GetComponent<RandomShopObj>();
        uRandomShopObj.transform.parent = Parent;
        uRandomShopObj.transform.localPosition = new Vector3(0, 0, -10);
        NGUITools.SetActive(uRandomShopObj.gameObject, true);
        uRandomShopObj.SetData(ShopData, CurrencyType, uIndex);
        uRandomShopObj.m_OpenSelectNumWnd = OpenSelectNumWnd;
        uRandomShopObj.m_CurrencyType = CurrencyType;
        return uRandomShopObj;
    }

    private void SetData(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex = 0)
    {
        m_Index = uIndex;
        m_ShopData = ShopData;

        // Only TI shows the price row, and there the buy button is lowered 53 units from its
        // current position.
        if (GData.CheckCountry_TI())
        {
            m_OriginalPrice.text = string.Format(GameData._STRINGDATA_.GetString(3713), ShopData.uShopProductOriginalPrice);
            m_Price.text = string.Format(GameData._STRINGDATA_.GetString(3714), ShopData.uShopProductPrice);
            Vector3 vDefultBuyPos = m_BuyBtn.transform.localPosition;
            m_BuyBtn.transform.localPosition = new Vector3(vDefultBuyPos.x, vDefultBuyPos.y- 53, vDefultBuyPos.z);
            m_PriceObj.SetActive(true);
        }
        else
        {
            m_PriceObj.SetActive(false);
        }

        // The icon is looked up in the item table or the special-item table, depending on product
        // type, and falls back to the fixed name eq51043A when pIcon is empty.
        if (ShopData.cShopProductType == (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
        {
            GameData._ITEMDATA_ uItemData = GameData._GAMEDATA_<uint, GameData._ITEMDATA_>.GetData(ShopData.uShopItemID);
            // A missing table entry returns here, which also skips the sold-out setup below.
            if (uItemData == null) return;
            m_Icon.LoadAndSetIconExbyItemIcon(
                string.IsNullOrEmpty(uItemData.pIcon) ? "eq51043A" : uItemData.pIcon, uItemData.pPath);
        }
        else
        {
            GameData._SPECIALITEMDATA_ uItemData = GameData._GAMEDATA_<uint, GameData._SPECIALITEMDATA_>.GetData(ShopData.uShopItemID);
            if (uItemData == null) return;
            m_Icon.LoadAndSetIconExbyItemIcon(
                string.IsNullOrEmpty(uItemData.pIcon) ? "eq51043A" : uItemData.pIcon, uItemData.pPath);
        }

        // Bit uIndex of lGetFlag marks the slot as bought. For example, uIndex 2 with flag 0b100
        // shows the sold-out sprite and disables the button collider. An index above 4 leaves both
        // as they are.
        if (CurrencyType == (byte)4)
        {
            switch (uIndex)
            {
                case 0:
                    m_SaleOut.SetActive(((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 0)) != 0));
                    m_BuyBtn.gameObject.collider.enabled = ((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 0)) == 0);
                    break;
                case 1:
                    m_SaleOut.SetActive(((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 1)) != 0));
                    m_BuyBtn.gameObject.collider.enabled = ((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 1)) == 0);
                    break;
                case 2:
                    m_SaleOut.SetActive(((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 2)) != 0));
                    m_BuyBtn.gameObject.collider.enabled = ((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 2)) == 0);
                    break;
                case 3:
                    m_SaleOut.SetActive(((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 3)) != 0));
                    m_BuyBtn.gameObject.collider.enabled = ((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 3)) == 0);
                    break;
                case 4:
                    m_SaleOut.SetActive(((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 4)) != 0));
                    m_BuyBtn.gameObject.collider.enabled = ((GData.PlayerParams.m_DBShopFlag.lGetFlag & (1 << 4)) == 0);
                    break;
            }
        }
    }

    private void IsBuyShopItem(GameObject Obj)
    {
        // With currency 4, a price of 300 against 200 points sends the player to the point charge
        // screen instead of buying.
        if (m_CurrencyType == (byte)4 && m_ShopData.uShopProductPrice > GData.PlayerParams.GetPoints())
        {
            MainTask.m_MainTask.GoToChargePoint();
        }
        else
        {
            if (m_ShopData.cShopProductType != (byte)ShopProductTypeID.SHOP_PRODUCT_ITEM)
            {
                // The confirmation text is built from the price plus string 102 and from "1" plus
                // string 4905 plus the product name; choosing yes calls BuyShopItem.
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300),
                    string.Format(GameData._STRINGDATA_.GetString(4923),
                        m_ShopData.uShopProductPrice + GameData._STRINGDATA_.GetString(102),
                        "1" + GameData._STRINGDATA_.GetString(4905) + m_ShopData.pShopProductName),
                    BuyShopItem);
            }
            else
            {
                // Item products go to the caller's quantity window along with the currency and
                // slot index.
                m_OpenSelectNumWnd(m_ShopData, m_CurrencyType, m_Index);
            }
        }
    }

    private void BuyShopItem()
    {
        // Always buys one unit with currency 4, identified by the product ID; no reply is handled
        // here.
        NetworkTask.PostPacket(new C2M_BuyShopItem
        {
            cCurrency = 4,
            uCount = 1,
            uShopID = m_ShopData.uShopProductID
        });
    }
}
