using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.BillingServer;

/// <summary>
/// The point charge screen: the store products (_IAB_ table) with their prices and the points the
/// player holds. A product is paid through the platform billing, which calls UCBillingCallback;
/// the points themselves come from the server once it has the payment.
/// </summary>
public class BuyPointWnd : GeneralWnd<BuyPointWnd>
{
    /// <summary>One store purchase as the store reports it.</summary>
    public class InAppBilling
    {
        public string pJson = string.Empty;
        public string pSignature = string.Empty;
        public string pProduct = string.Empty;
        public string pToken = string.Empty;
    }

    /// <summary>Store purchases not yet sent to the server.</summary>
    public static List<InAppBilling> m_Iabs = new List<InAppBilling>();

    /// <summary>String shown when the billing reports the purchase as not paid.</summary>
    public const uint NOTE_NOT_PAID = 9304;

    public UILabel m_Points;
    public GameObject m_CloseBtn;
    public GameObject[] m_ProductBtn;
    public UILabel[] m_ProductName;
    public UILabel[] m_ProductPrice;

    List<_IAB_> m_Products = new List<_IAB_>();

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = MainScreen.self.m_BackKeys.PlayBack;
    }

    /// <summary>bBack: shown again by the back key, so the product list is kept as it is.</summary>
    public void ObjShow(bool bShow, bool bBack)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            if (!bBack)
                CreateProducts();
            m_Points.text = GData.PlayerParams.GetPoints().ToString();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>One button per product, cheapest first; buttons beyond the products are hidden.</summary>
    void CreateProducts()
    {
        m_Products = _GAMEDATA_<string, _IAB_>.GetDataList().OrderBy(x => x.nPrice).ToList();
        for (int i = 0; i < m_ProductBtn.Length; i++)
        {
            bool bUsed = i < m_Products.Count;
            m_ProductBtn[i].SetActive(bUsed);
            if (!bUsed)
                continue;
            m_ProductName[i].text = m_Products[i].pName;
            m_ProductPrice[i].text = m_Products[i].nPrice.ToString();
            UIEventListener.Get(m_ProductBtn[i]).onClick = BuyPoint;
        }
    }

    void BuyPoint(GameObject go)
    {
        int index = System.Array.IndexOf(m_ProductBtn, go);
        if (index < 0 || index >= m_Products.Count)
            return;
        string sTradeNo = GData.PlayerParams.m_SelfData.login_id + "_" + System.DateTime.Now.Ticks;
        GameMainObject.IOS_BLSDKPayPoint(m_Products[index].pSku, sTradeNo, string.Empty);
    }

    /// <summary>The billing's answer to BuyPoint. Only "success" is a paid purchase.</summary>
    public void UCBillingCallback(string result)
    {
        if (result != "success")
            MainScreen.SendNote(NOTE_NOT_PAID);
    }

    /// <summary>Packs the store purchases waiting in m_Iabs for the server and empties the list.</summary>
    public static ProtocolBase GetSendInAppBilling()
    {
        C2M_InAppBilling packet = new C2M_InAppBilling();
        packet.pJsons = m_Iabs.Select(x => x.pJson).ToArray();
        packet.pSignatures = m_Iabs.Select(x => x.pSignature).ToArray();
        packet.pProducts = m_Iabs.Select(x => x.pProduct).ToArray();
        packet.pTokens = m_Iabs.Select(x => x.pToken).ToArray();
        m_Iabs.Clear();
        return packet;
    }
}
