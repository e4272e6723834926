/*
 * Shows one item's details with controls to use, sell or inject it, and a slider or plus/minus
 * buttons to choose a count. Create builds and places the window. One of the SetData overloads
 * then fills labels, slider steps and button states, either from an owned stack (DB_ITEM_DATA) or
 * from static item data alone. In the second case m_ItemDBData is null, which disables use, sell
 * and count changes. The chosen count m_nSellNum is shared by the total-price label, selling and
 * injection. Confirm dialogs lead to methods that post packets, and SellOrUseItemUpdateData
 * refreshes or closes the window once the stack changes.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;

public class ItemDataWnd : GeneralWnd<ItemDataWnd>
{
    public UISlider m_Slider;
    public TweenPosition m_Tween;
    public UILabel m_SellNumLabel;
    public UILabel m_ItemName;
    public UILabel m_Comment;
    public UILabel m_PriceSingle;
    public UILabel m_PriceTotle;
    public UISprite m_Icon;
    /// <summary>
    /// Owned stack being shown; null when the window was filled from static item data only.
    /// </summary>
    public DB_ITEM_DATA m_ItemDBData;
    public _ITEMDATA_ m_ItemData;
    public GameObject m_SellBtn;
    public UILabel m_SellBtnLabel;
    public UISprite m_SellBtnSprite;
    public GameObject m_UseBtn;
    public UILabel m_UseBtnLabel;
    public UISprite m_UseBtnSprite;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public GameObject m_BackgroundClick;
    public GameObject m_InjectionBtn;
    public uint m_ItemID;

    /// <summary>
    /// Static, so it outlives a single window; it is only ever set to true, in Create when
    /// bShowDrop is true, and SetDropBtn reads it.
    /// </summary>
    private static bool bItemDropTip = false;
    public BoxCollider		m_ItemDropBtn;
    /// <summary>
    /// Count currently chosen. It drives the total-price label and is the quantity SellItem and
    /// InjectionItem send, while SendUseItem always sends 1.
    /// </summary>
    private int m_nSellNum;
    // Use this for initialization
    void Start ()
	{
        // The drop button is not hooked here; Create wires it only when the drop tip is requested.
        UIEventListener.Get(m_SellBtn).onClick = IsSellItem;
        UIEventListener.Get(m_UseBtn).onClick = UseItem;
        UIEventListener.Get(m_InjectionBtn).onClick = InjectionExp;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
    }

    public static ItemDataWnd Create(Transform Parent, Vector3 Pos, bool bShowDrop = true)
    {
        // Loads the window through the shared GeneralWnd factory, then parents, positions and
        // activates it.
        ItemDataWnd script = GeneralWnd<ItemDataWnd>.Create("ItemDataWnd", "ResGUI/ItemWnd/");

        script.transform.parent = Parent;
        script.transform.localPosition = Pos;
        NGUITools.SetActive(script.gameObject, true);
        if (bShowDrop)
        {
            ItemDataWnd.bItemDropTip = bShowDrop;
            UIEventListener.Get(script.m_ItemDropBtn.gameObject).onClick = script.ClickItemDropObj;
        }

        return script;
    }

    public void SetData(DB_ITEM_DATA ItemDBData)
    {
        m_ItemID = ItemDBData.uXID;

        m_Slider.sliderValue = 1;
        // One step per possible count from 0 to uNum, so a stack of 4 gives 5 steps (0, 0.25, …
        // 1); the sliderValue of 1 above starts at the whole stack.
        m_Slider.numberOfSteps = (int)ItemDBData.uNum + 1;

        m_ItemDBData = ItemDBData;
        // Static data looked up by the stack's uXID supplies the icon, name, comment and unit
        // price.
        m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemDBData.uXID);

        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
        m_PriceSingle.text = m_ItemData.nMoneyPrice.ToString();

        m_nSellNum = (int)m_ItemDBData.uNum;
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();

        SetDropBtn();
        SetUseBtnType();
        SetSellBtnType();

        // Items with injectable experience get a three-button layout with the injection button
        // shown.
        if (m_ItemData.iInjectExp > 0)
        {
            m_SellBtn.transform.localPosition = new Vector3(266f, 0f, 0f);
            m_UseBtn.transform.localPosition = new Vector3(-66f, 0f, 0f);
            m_InjectionBtn.SetActive(true);
        }
        else
        {
            m_SellBtn.transform.localPosition = new Vector3(200f, 0f, 0f);
            m_UseBtn.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_InjectionBtn.SetActive(false);
        }
        // When the system switch flag is off or the VIP level is 2 or lower, the two-button layout
        // is forced and injection hidden, overriding the layout just chosen from iInjectExp.
        if ((!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SYSTEM_FLAG_GM_SELLHERO)) || (GData.PlayerParams.GetVIPLevel() <= 2))
        {
            m_SellBtn.transform.localPosition = new Vector3(200f, 0f, 0f);
            m_UseBtn.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_InjectionBtn.SetActive(false);
        }
        m_Tween.Play(true);
    }

    /// <summary>
    /// Fills the window from static item data only. m_ItemDBData is cleared, so both buttons are
    /// disabled and the count handlers return early; m_ItemID is not updated here.
    /// </summary>
    public void SetData(_ITEMDATA_ itemData)
    {
        m_Slider.sliderValue = 1;
        uint num = GData.PlayerParams.GetItemNum(itemData.id);
        // Steps follow the player's owned count; with none owned, numberOfSteps is 0 and the count
        // label shows 0.
        m_Slider.numberOfSteps = num > 0 ? (int)num + 1 : 0;

        m_ItemDBData = null;
        m_ItemData = itemData;

        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
        m_PriceSingle.text = m_ItemData.nMoneyPrice.ToString();

        m_nSellNum = (int)num;
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();

        SetDropBtn();
        SetUseBtnType();
        SetSellBtnType();

        m_Tween.Play(true);
    }

    private void SetDropBtn()
    {
        // The drop button shows only when the item has drop maps and a window was created with the
        // drop tip enabled.
        if (m_ItemData.cDropMap.Count > 0 && ItemDataWnd.bItemDropTip)
        {
            m_ItemDropBtn.gameObject.SetActive(true);
        }
        else
        {
            m_ItemDropBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the slider and count to the full current stack without reloading icon or text;
    /// SellOrUseItemUpdateData calls it after replacing m_ItemDBData.
    /// </summary>
    void SetData()
    {
        m_Slider.sliderValue = 1;
        m_Slider.numberOfSteps = (int)m_ItemDBData.uNum + 1;

        m_nSellNum = (int)m_ItemDBData.uNum;
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();
    }

    private void SetUseBtnType()
    {
        // Use needs both an owned stack and a usable item; otherwise the collider is disabled so
        // clicks do nothing.
        if ((null != m_ItemDBData) && (m_ItemData.bCanUse))
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = true;
            m_UseBtnSprite.spriteName = "confirm_btn";
        }
        else
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = false;
            m_UseBtnSprite.spriteName = "cancel_btn";
        }
    }

    private void SetSellBtnType()
    {
        // Sell needs an owned stack with at least one item.
        if ((null != m_ItemDBData) && (m_ItemDBData.uNum > 0))
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = true;
            m_SellBtnSprite.spriteName = "confirm_btn";
        }
        else
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = false;
            m_SellBtnSprite.spriteName = "cancel_btn";
        }
    }

    void ClickItemDropObj(GameObject Obj)
    {
        Vector3 localPos = Vector3.zero;
        // The drop window sits at the parent's origin, 250 lower in z than this window.
        localPos.z = gameObject.transform.localPosition.z - 250;
        ItemDropWnd itemDropWnd = ItemDropWnd.Create(m_Self.transform.parent, localPos);
        itemDropWnd.Init();
        itemDropWnd.SetData(this.m_ItemData);

        // Registers the back-key path so going back from the drop window returns to this one.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_DATA_WND, BackKeys.BackBtnType.ITEM_DROP_WND);
    }
    
    public void OnSliderChange(object Step)
    {
        if (null == m_ItemData)
        {
            return;
        }

        if (null == m_ItemDBData)
        {
            return;
        }

        float iStep = (float)Step;

        // Step is the slider fraction. For example, uNum 5 and step 0.6 give RoundToInt(3.0) = 3,
        // and a total price of 3 × nMoneyPrice.
        m_nSellNum = Mathf.RoundToInt((float)m_ItemDBData.uNum * iStep);

        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();
    }

    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    /// <summary>
    /// Runs type-specific checks before posting a use of one item. A failing check shows an alert
    /// or returns silently. Types 20 and 21 open other windows instead of posting, and a type 7
    /// overflow leaves posting to a confirm dialog.
    /// </summary>
    public void UseItem(GameObject Obj)
    {
        if (null == m_ItemDBData)
        {
            return;
        }

        if (m_ItemDBData.uNum < 1)
        {
            return;
        }

        if (!m_ItemData.bCanUse)
        {
            return;
        }

        //宝箱处理
        if (m_ItemData.cType == 3)
        {
            //体力蓝草
            if ((m_ItemDBData.uXID != 300016) && GData.PlayerParams.IsItemFull())
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(4917u));
                return;
            }
            GData.soundManager.PlaySound("click_treasurebox01", "ResDATA/SOUND", false);
        }

        //角色处理
        if (m_ItemData.cType == 6)
        {
            if (GData.PlayerParams.IsHeroFull())
            {
                // Instead of using the item, offers OpenMeltingPotWnd as a dialog callback.
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(4918u), null, OpenMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268u), false);
                return;
            }
            GData.soundManager.PlaySound("unit_sommon", "ResDATA/SOUND", false);
        }

        if (m_ItemData.cType == 7)
        {
            int maxAP = GData.PlayerParams.GetApLimit();
            int nowAP = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), maxAP);
            // Example: maxAP 100, nowAP 95, nSPVal 10 gives 105, which exceeds the cap, so the
            // player must confirm before SendUseItem runs.
            if (nowAP >= maxAP)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(1222));
                return;
            }
            if (nowAP + m_ItemData.nSPVal > maxAP)
            {
                //行动力补充道具，提示是否需要使用 
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(4920), new object[] { }), SendUseItem, null, string.Empty, string.Empty, false);
                return;
            }
        }

        if (m_ItemData.cType == 1)
        {
            // nSPVal indexes special item data. Its own nSPVal must name a valid item, and its
            // nItem list gives the required items.
            _SPECIALITEMDATA_ specialItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)m_ItemData.nSPVal);
            if (null == specialItemData)
            {
                return;
            }
            if (0 >= specialItemData.nSPVal)
            {
                return;
            }
            _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)specialItemData.nSPVal);
            if (null == itemData)
            {
                return;
            }
            // Counts duplicates so each required ID maps to how many are needed. For example, {5,
            // 5, 0, 7} becomes {5: 2, 7: 1}; any shortfall from GetItemNum shows an alert and
            // aborts.
            Dictionary<uint, uint> ReqItemDict = new Dictionary<uint, uint>();
            foreach (var item in specialItemData.nItem)
            {
                if (item == 0)
                {
                    continue;
                }
                if (!ReqItemDict.ContainsKey(item))
                {
                    ReqItemDict.Add(item, 0);
                }
                ReqItemDict[item]++;
            }
            if (ReqItemDict.Count == 0)
            {
                return;
            }
            foreach (var item in ReqItemDict)
            {
                if (GData.PlayerParams.GetItemNum(item.Key) < item.Value)
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(4921u));
                    return;
                }
            }
        }

        if (m_ItemData.cType == 8)
        {
            DB_SHOP_ITEM_DATA shopData = GData.PlayerParams.GetSpecialProduct((uint)m_ItemData.nSPVal);
            if ( null == shopData || shopData.uShopItemID <= 0)
            {
                return;
            }

            // For nSPVal 202 and 212, the matching current limit is compared with the product's
            // uShopProductLimit; reaching it blocks use.
            if ((m_ItemData.nSPVal == 202 && GData.PlayerParams.GetItemAddHeroLimit() >= shopData.uShopProductLimit) ||
                (m_ItemData.nSPVal == 212 && GData.PlayerParams.GetItemAddItemLimit() >= shopData.uShopProductLimit))
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3006u));
                return;
            }
        }

        // These types post nothing here; they open another window and have it load its data.
        if (m_ItemData.cType == 20)
        {
            MainScreen.self.OpenItemAppointWnd();
            GeneralWnd<ItemAppointWnd>.m_Self.UpdateItemData();
            return;
        }

        if (m_ItemData.cType == 21)
        {
            MainScreen.self.OpenHeroAppointWnd();
            GeneralWnd<HeroAppointWnd>.m_Self.GetHeroData();
            return;
        }

        SendUseItem();
    }

    /// <summary>
    /// Posts a use of exactly one item from this stack, regardless of m_nSellNum. UseItem calls it
    /// directly, and the type 7 confirm dialog uses it as a callback.
    /// </summary>
    public void SendUseItem()
    {
        C2M_UseItem UseItemPro = new C2M_UseItem();
        UseItemPro.lUniqID = m_ItemDBData.lUniqID;
        UseItemPro.uUseNum = 1;
        NetworkTask.PostPacket(UseItemPro);
    }

	// 注入经验
	void InjectionExp(GameObject obj)
	{
		// Experience = iInjectExp × count × (1 + tech bonus TECH_INJECT_EXP). For example, 10 × 3 × 1.2 = 36.
		int experience = Convert.ToInt32(m_ItemData.iInjectExp * m_nSellNum * (1 + GData.PlayerParams.GetTechAdd(_WORKSHOPDATA_.TECH_INJECT_EXP))) ;
		// Projected pot experience is capped at the maximum; for example, pot 90, gain 36 and max
		// 100 give 100.
		int currentExp = (GData.PlayerParams.m_SelfData.nMeltingPotExp + experience) > Convert.ToInt32(GData.PlayerParams.GetMaxMelitingPotExp())? 
			Convert.ToInt32(GData.PlayerParams.GetMaxMelitingPotExp()) : GData.PlayerParams.m_SelfData.nMeltingPotExp + experience;
		string pConfirmText = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(4933), m_nSellNum, m_ItemData.pName, experience,
			GData.PlayerParams.m_SelfData.nMeltingPotExp, GData.PlayerParams.GetMaxMelitingPotExp(), currentExp);
		// The dialog text shows count, name, gain, current and maximum pot experience and the
		// capped result; confirming leads to InjectionItem.
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), pConfirmText, InjectionItem, null, string.Empty, string.Empty, false, false, false, true);
	}

	void InjectionItem()
	{
		C2M_InjectionItem packet = new C2M_InjectionItem();
		packet.lItemUniqueID = m_ItemDBData.lUniqID;
		// Sends the whole chosen count against the stack's unique ID.
		packet.iInjectionNum = m_nSellNum;
		NetworkTask.PostPacket(packet);
	}

    /// <summary>
    /// Prompts only when a stack is loaded and 1 ≤ m_nSellNum ≤ uNum. The message includes count,
    /// name and total price, and confirming leads to SellItem.
    /// </summary>
    public void IsSellItem(GameObject Obj)
    {
        if (m_nSellNum < 1)
        {
            return;
        }

        if (null == m_ItemDBData)
        {
            return;
        }

        if (m_ItemDBData.uNum < m_nSellNum)
        {
            return;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(4912u), m_nSellNum, m_ItemData.pName, m_nSellNum * m_ItemData.nMoneyPrice), SellItem, null, string.Empty, string.Empty, false);
    }

    void SellItem()
    {
        C2M_SellItem sellItemPro = new C2M_SellItem();
        sellItemPro.lItemUniqueID = m_ItemDBData.lUniqID;
        sellItemPro.uSellNum = (uint)m_nSellNum;
        NetworkTask.PostPacket(sellItemPro);
    }

    /// <summary>
    /// Re-reads the stack by unique ID from the player's item table. If it is still there, the
    /// fresh copy replaces m_ItemDBData and the count resets to its full size; if it is gone, the
    /// back-key stack closes the window.
    /// </summary>
    public void SellOrUseItemUpdateData()
    {
        if (GData.PlayerParams.m_ItemDatas.ContainsKey(m_ItemDBData.lUniqID))
        {
            m_ItemDBData = GData.PlayerParams.m_ItemDatas[m_ItemDBData.lUniqID];
            SetData();
            return;
        }
        else
        {
            MainScreen.self.m_BackKeys.PlayBack(null);
        }
    }

    public void PlusNum(GameObject Obj)
    {
        if (null == m_ItemData)
        {
            return;
        }

        if (null == m_ItemDBData)
        {
            return;
        }

        if (m_nSellNum >= m_ItemDBData.uNum)
        {
            return;
        }

        // Only the slider moves here; labels change only when OnSliderChange runs. For example, 3
        // of 5 becomes 4 with sliderValue 0.8.
        m_nSellNum ++;

        m_Slider.sliderValue = (float)m_nSellNum / m_ItemDBData.uNum;
    }

    public void MinusNum(GameObject Obj)
    {
        if (null == m_ItemData)
        {
            return;
        }

        if (null == m_ItemDBData)
        {
            return;
        }

        if (m_nSellNum <= 0)
        {
            return;
        }

        // A count of 0 is reachable here, but IsSellItem refuses to sell it.
        m_nSellNum--;

        m_Slider.sliderValue = (float)m_nSellNum / m_ItemDBData.uNum;
    }

    void OpenMeltingPotWnd()
    {
        // Hides this window and registers the back-key path before destroying the item menu
        // immediately, so the melting pot window opens with the item menu already gone.
        gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
        DestroyImmediate(MainScreen.self.m_ItemMenu.gameObject);
        MainScreen.self.OpenMeltingPotWnd(false, false);
    }
}
