/*
 * Shows the PvP shop. ObjShow stores a screened product list and, when showing, activates the
 * window, sets the title, background and music, then rebuilds the items through CreateShopObj.
 * CreateShopObj creates the shared SelectNumWnd once, destroys the previous items, makes one
 * ShopObj per product and refreshes the grid and point label. M2C_DrawCard hides the back keys
 * while a draw animation runs, and CloseDrawCardAnim restores them and refreshes the buy-item
 * windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PvPShopWnd : GeneralWnd<PvPShopWnd>
{
    public UIGrid mGrid;

    public UIDraggablePanel m_DragPanel;

    public UILabel m_PvPPoint;

    public DrawCardAnim m_DrawCardAnim;

    public SelectNumWnd m_SelectNumWnd;

    private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();

    private List<DB_SHOP_ITEM_DATA> aPvPProductData = new List<DB_SHOP_ITEM_DATA>();

    public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // A null array re-screens the cached aPvPProductData instead of replacing it.
            this.aPvPProductData = ((aProductDatas != null) ? MainScreen.self.ScreeningProducts(aProductDatas.ToList<DB_SHOP_ITEM_DATA>()) : MainScreen.self.ScreeningProducts(this.aPvPProductData));
            if (!base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(8205u, "mainscreen_title", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);
            this.CreateShopObj();
            return;
        }
        // Hiding only deactivates the window, and the items stay until the next show rebuilds
        // them.
        if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
        }
    }

    private void CreateShopObj()
    {
        if (this.m_SelectNumWnd == null)
        {
            this.m_SelectNumWnd = GData.dataLoadManager.LoadObject("SelectNumWnd", "ResGUI/ShopWnd/").GetComponent<SelectNumWnd>();
            this.m_SelectNumWnd.transform.parent = base.transform;
            this.m_SelectNumWnd.transform.localPosition = new Vector3(0f, 0f, -100f);
            this.m_SelectNumWnd.transform.eulerAngles = Vector3.zero;
            this.m_SelectNumWnd.transform.localScale = Vector3.one;
            this.m_SelectNumWnd.gameObject.SetActive(true);
        }
        // DestroyImmediate removes the old items now rather than at frame end, before the new ones
        // join the same grid.
        var iter = m_ShopObjList.Values.GetEnumerator();
        while (iter.MoveNext())
        {
            DestroyImmediate(iter.Current.gameObject);
        }
        m_ShopObjList.Clear();
        foreach (DB_SHOP_ITEM_DATA product in this.aPvPProductData)
        {
            // Add throws on a repeated uShopProductID, and every item opens the one shared
            // SelectNumWnd through SetData.
            this.m_ShopObjList.Add(product.uShopProductID, ShopObj.Create(this.mGrid.transform, product, new ShopObj.OpenSelectNumWnd(this.m_SelectNumWnd.SetData), SHOP_TYPE.SHOP_PVP, 0u));
        }
        this.m_DragPanel.ResetPosition();
        this.mGrid.repositionNow = true;
        this.m_PvPPoint.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
    }

    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
    {
        if (this.m_DrawCardAnim != null)
        {
            // A running animation is destroyed first, so only one exists at a time.
            UnityEngine.Object.Destroy(this.m_DrawCardAnim.gameObject);
        }
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        this.m_DrawCardAnim = DrawCardAnim.Create(base.transform, new Vector3(0f, 0f, -450f), heroDBData, new DrawCardAnim.DisableAnimWndFunc(this.CloseDrawCardAnim));
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }
}
