using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Quantity picker of the shops. A shop tile hands it a product through SetData; the player picks
/// how many to buy and the purchase is sent for that count.
/// </summary>
public class SelectNumWnd : MonoBehaviour
{
    /// <summary>Most units one purchase may ask for.</summary>
    public const uint MAX_NUM = 99;

    public UILabel m_ItemName;
    public UISprite m_Icon;
    public UILabel m_Num;
    public UILabel m_Price;
    public UILabel m_TotalPrice;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public GameObject m_BuyBtn;
    public GameObject m_CloseBtn;

    DB_SHOP_ITEM_DATA m_ShopData;
    byte m_CurrencyType;
    uint m_uNum;

    void Start()
    {
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_BuyBtn).onClick = BuyShopItem;
        UIEventListener.Get(m_CloseBtn).onClick = MainScreen.self.m_BackKeys.PlayBack;
        // The shops load the picker shown; it stays hidden until a product is handed to it.
        if (m_ShopData == null)
            gameObject.SetActive(false);
    }

    /// <summary>Shows the product with a count of 1 and registers the picker with the back key.</summary>
    public void SetData(DB_SHOP_ITEM_DATA ShopData, byte CurrencyType, uint uIndex)
    {
        m_ShopData = ShopData;
        m_CurrencyType = CurrencyType;
        m_uNum = 1;

        m_ItemName.text = ShopData.pShopProductName;
        m_Price.text = ShopData.uShopProductPrice.ToString();
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ShopData.uShopItemID);
        if (itemData != null)
            m_Icon.LoadAndSetIconExbyItemIcon(string.IsNullOrEmpty(itemData.pIcon) ? "eq51043A" : itemData.pIcon, itemData.pPath);
        ShowNum();

        gameObject.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.SELECT_NUM_WND);
    }

    public void CloseWnd()
    {
        gameObject.SetActive(false);
    }

    void ShowNum()
    {
        m_Num.text = m_uNum.ToString();
        m_TotalPrice.text = (m_ShopData.uShopProductPrice * m_uNum).ToString();
    }

    void PlusNum(GameObject go)
    {
        if (m_uNum < MAX_NUM)
        {
            m_uNum++;
            ShowNum();
        }
    }

    void MinusNum(GameObject go)
    {
        if (m_uNum > 1)
        {
            m_uNum--;
            ShowNum();
        }
    }

    /// <summary>Closes the picker through the back key, then asks the server for the chosen count.</summary>
    void BuyShopItem(GameObject go)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
        NetworkTask.PostPacket(new C2M_BuyShopItem()
        {
            cCurrency = m_CurrencyType,
            uCount = m_uNum,
            uShopID = m_ShopData.uShopProductID
        });
    }
}
