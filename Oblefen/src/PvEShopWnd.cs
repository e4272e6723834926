/*
 * Runs the PvE point shop screen. When shown, it screens the product list, sets the title,
 * background and music, and rebuilds one ShopObj per product in a grid beside the player's PvE
 * points. Every shop entry shares one SelectNumWnd, created on the first build, as its selection
 * handler. A draw-card result replaces any running draw animation and hides the back keys until
 * the animation's close callback restores them and refreshes the buy windows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;

public class PvEShopWnd : GeneralWnd<PvEShopWnd>
{
	public UIGrid mGrid;
	public UIDraggablePanel m_DragPanel;

	public UILabel m_PvEPoint;
	public UISprite m_PvEPointIcon;

	public DrawCardAnim m_DrawCardAnim;

	public SelectNumWnd m_SelectNumWnd;


	private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();

	private List<DB_SHOP_ITEM_DATA> aPvEProductData = new List<DB_SHOP_ITEM_DATA>();

	void Start()
	{
		if (GData.CheckCountry_TI())
		{
			m_PvEPointIcon.LoadAndSetIconExbyAtlas("PvEPoint_ti", "uiWordForTI", true);
		}

	}

	public void ObjShow(bool bShow, DB_SHOP_ITEM_DATA[] aProductDatas)
	{

		if (bShow)
		{
			// Passing null reuses the previous product list and screens it again.
			aPvEProductData = aProductDatas != null ? MainScreen.self.ScreeningProducts(aProductDatas.ToList()) : MainScreen.self.ScreeningProducts(aPvEProductData);

			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			
			MainScreen.self.ChangeTitleAndBg(8319, "mainscreen_title", "mainscreen_bg", "ui01");

			GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);

			CreateShopObj();
		}
		else
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}

	void CreateShopObj()
	{
		// Created once and kept; z of -100 puts it in front of the shop grid.
		if (m_SelectNumWnd == null)
		{
			m_SelectNumWnd = GData.dataLoadManager.LoadObject("SelectNumWnd", "ResGUI/ShopWnd/").GetComponent<SelectNumWnd>();
			m_SelectNumWnd.transform.parent = transform;
			m_SelectNumWnd.transform.localPosition = new Vector3(0, 0, -100);
			m_SelectNumWnd.transform.eulerAngles = Vector3.zero;
			m_SelectNumWnd.transform.localScale = Vector3.one;
			m_SelectNumWnd.gameObject.SetActive(true);
		}

		// DestroyImmediate removes the old entries at once, so the grid reposition below does not
		// count them.
		foreach (ShopObj aShop in m_ShopObjList.Values)
		{
			DestroyImmediate(aShop.gameObject);
		}
		
		m_ShopObjList.Clear();

		foreach (DB_SHOP_ITEM_DATA productData in aPvEProductData)
		{
			// Keys are product IDs, so a duplicate ID makes Dictionary.Add throw.
			m_ShopObjList.Add(productData.uShopProductID, ShopObj.Create(mGrid.transform, productData, m_SelectNumWnd.SetData, 6, 0));
		}

		// The panel scroll is reset before the grid is flagged to lay out its new children.
		m_DragPanel.ResetPosition();
		mGrid.repositionNow = true;
		m_PvEPoint.text = GData.PlayerParams.m_MyPvEBattleData.iPvEPoint.ToString();
	}

	public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
	{

		if (m_DrawCardAnim != null)
		{
			// Only one draw animation exists at a time; a new result discards the old one.
			Destroy(m_DrawCardAnim.gameObject);
		}
		MainScreen.self.m_BackKeys.gameObject.SetActive(false);
		m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0f, 0f, -450f), heroDBData, CloseDrawCardAnim);
	}

	public void CloseDrawCardAnim()
	{
		MainScreen.self.m_BackKeys.gameObject.SetActive(true);
		MainTask.m_MainTask.RefreshAllBuyItemWnd();
	}
}
