/*
 * Shows one shop item and, for items of type 6, a row of hero tiles. UpdateHero stores the item,
 * clears the grid, and fills the price, comment and name from the item table. For type 6 it
 * creates BuyShopHeroObj tiles from the first three nItem entries of the special-item record. The
 * buy button calls the back-key PlayBack and then sends C2M_BuyShopItem for one unit of the stored
 * product in its own currency.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using System.Collections.Generic;
using TELRELIN.NetworkTasks;

/// <summary>
/// 展示购买商品的英雄用
/// </summary>
public class BuyShopheroData : GeneralWnd<BuyShopheroData>
{

    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA m_ShopData;
    public GameObject m_BuyBtn;
    public UIGrid m_Grid;
    public UILabel m_OnePrice;
    public UILabel m_TatalPrice;
    public UILabel m_Common;
    public UILabel m_ShopName;
    private List<BuyShopHeroObj> m_HeroList = new List<BuyShopHeroObj>();
    void Start()
    {
        UIEventListener.Get(m_BuyBtn).onClick = BuyShopItem;
    }

    /// <summary>
    /// 购买
    /// </summary>
    private void BuyShopItem(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
        NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BuyShopItem()
                                                    {
                                                        cCurrency = m_ShopData.cShopProductCurrency,
                                                        uCount = 1,
                                                        uShopID = m_ShopData.uShopProductID
                                                    });
    }
    /// <summary>
    /// 抽卡更新角色物
    /// </summary>
    public void UpdateHero(TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA itemdbdata)
    {
        m_ShopData = itemdbdata;
        // Destroy takes effect only at the end of the frame, so the loop sees a stable childCount;
        // DetachChildren then empties the grid at once so the new tiles are its only children.
        if (m_Grid.transform.childCount != 0)
        {
            for( int i = 0; i < m_Grid.transform.childCount; i++)
            {
                GameObject obj = m_Grid.transform.GetChild(i).gameObject;
                Destroy(obj);
               
            }
            m_Grid.gameObject.transform.DetachChildren();
           
        }
        
        // A null item leaves the grid empty and the labels unchanged.
        if(itemdbdata == null)
            return;

        m_OnePrice.text = itemdbdata.uShopProductPrice.ToString();
        // The total equals the single price because BuyShopItem always buys a count of 1.
        m_TatalPrice.text = itemdbdata.uShopProductPrice.ToString();

        var itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemdbdata.uShopItemID);
        m_Common.text = itemData.pComment;
        m_ShopName.text = itemData.pName;

        // Items of any other type show only text and no hero tiles.
        if (itemData.cType != 6)
            return;
         {
            for (int i = 0; i < 3; i++)
            {
                // The same record is looked up on each pass. If it is missing on the first pass,
                // no tiles are made, and nItem needs at least three entries or indexing throws.
                var pData = _GAMEDATA_<UInt32, _SPECIALITEMDATA_>.GetData(itemdbdata.uShopItemID);
                if (pData == null)
                    return;
                // Every tile starts at the same local position; m_Grid.Reposition below lays them
                // out in sorted order.
                BuyShopHeroObj obj = BuyShopHeroObj.Create(m_Grid.transform, new Vector3(-232, 108, -1), pData.nItem[i]);
                obj.setData(); 
                m_HeroList.Add(obj);

            }
            m_Grid.sorted = true;
            m_Grid.Reposition();
        }
    }

}
