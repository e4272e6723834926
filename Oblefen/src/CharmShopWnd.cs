/*
 * Lists the charm shop products as ShopObj rows in a grid, beside the player's charm points and
 * the main hero's face effect. With an array, ObjShow replaces the held product list; with null,
 * it shows the held list again. Either way the list passes through MainScreen's ScreeningProducts,
 * and then every row is rebuilt. m_bHasData keeps Start from asking the server for products when
 * ObjShow has already brought them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The charm shop: products bought with charm points, shown beside the player's main hero.
/// </summary>
public class CharmShopWnd : GeneralWnd<CharmShopWnd>
{
    public UIGrid mGrid;
    public UIDraggablePanel m_DragPanel;
    public UILabel m_CharmPoint;
    public UISprite m_HeroFace;

    public SelectNumWnd m_SelectNumWnd;

    /// <summary>
    /// Rows keyed by shop product id; they are rebuilt in full on each show.
    /// </summary>
    private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();
    private List<DB_SHOP_ITEM_DATA> aCharmProductData = new List<DB_SHOP_ITEM_DATA>();
    private bool m_bHasData;

    void Start()
    {
        // Opened from the main window without products: they are asked for here, and the reply
        // shows them through ObjShow.
        if (!m_bHasData)
            MainScreen.self.GetCharmSShopData(null);
    }

    /// <summary>A null array shows the products already held again.</summary>
    public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // Only a delivered array counts as data; a null show leaves the flag as it was.
            if (aProductDatas != null)
                m_bHasData = true;
            aCharmProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aCharmProductData);

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(1287, "mainscreen_title", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);

            CreateShopObj();
            ResetParticle();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void CreateShopObj()
    {
        // Created once and kept as a child at z -100. Every row gets its SetData as the callback,
        // so it must exist before the rows are made.
        if (m_SelectNumWnd == null)
        {
            m_SelectNumWnd = GData.dataLoadManager.LoadObject("SelectNumWnd", "ResGUI/ShopWnd/").GetComponent<SelectNumWnd>();
            m_SelectNumWnd.transform.parent = transform;
            m_SelectNumWnd.transform.localPosition = new Vector3(0, 0, -100);
            m_SelectNumWnd.transform.eulerAngles = Vector3.zero;
            m_SelectNumWnd.transform.localScale = Vector3.one;
            m_SelectNumWnd.gameObject.SetActive(true);
        }

        // Old rows go first. Add throws on a repeated uShopProductID, so two products sharing one
        // id would stop the rebuild partway.
        foreach (ShopObj obj in m_ShopObjList.Values)
            DestroyImmediate(obj.gameObject);
        m_ShopObjList.Clear();
        foreach (DB_SHOP_ITEM_DATA product in aCharmProductData)
            m_ShopObjList.Add(product.uShopProductID, ShopObj.Create(mGrid.transform, product, m_SelectNumWnd.SetData, (byte)ShopCurrencyTypeID.SHOP_CURRENCY_CHARM, 0));

        m_DragPanel.ResetPosition();
        mGrid.repositionNow = true;
        m_CharmPoint.text = GData.PlayerParams.m_SelfData.nCharms.ToString();
    }

    /// <summary>Puts the main hero's face effect back, e.g. after the hero detail window took it.</summary>
    public void ResetParticle()
    {
        DB_HERO_DATA mainHeroData = GData.PlayerParams.GetMainHero();
        // With no main hero, no face effect is set.
        if (mainHeroData == null)
            return;
        ProtoHero mainData = new ProtoHero(mainHeroData);
        HeroDetailWnd.SetFaceEffect(mainData.XmlData, m_HeroFace.transform.parent, new Vector3(178f, -163f, 30f), true);
    }
}
