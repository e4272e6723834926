/*
 * Shows the menu for one hero. UpdateData fills the labels, icons and equipment rows from a
 * DB_HERO_DATA record. It also shows or hides the action buttons by system switch flags and player
 * level, and it works out the bonus that reinforcement and the special name add to each stat. The
 * chosen hero is kept in the static m_HeroDBData, and the click handlers read it later, so
 * UpdateData or ObjShow must run first. Most buttons go through OnClickBtn: the menu slides away,
 * then OpenCallBack hides this window and OpenWndCallBack opens the sub-window and records the
 * back-key chain.
 */
using UnityEngine;
using System;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

public class HeroMenuWnd : GeneralWnd<HeroMenuWnd>
{
	/// <summary>
	/// Tags passed from a button to OpenWndCallBack. The byte underlying type matters, because
	/// OpenCallBack unboxes the boxed value as byte before casting it back.
	/// </summary>
	public enum SubsetType : byte
	{
		LEVEL_UP                    = 0,    //强化  
		MAX_LEVEL_UP                = 1,    //极限强化
		EQUIPMENT                   = 2,    //装备
		RANK_UP                     = 3,    //进阶
		RANK_UP_AWAKENING           = 4,    //觉醒
		DETAIL                      = 5,    //详细
		SELL                        = 6,    //解雇
		EXPLODE                     = 7,    //爆炸
		PRINCESS                    = 8,    //公主
		MADEL							 = 9
	}

	public UISprite m_HeroMenuBG;
	public UISprite[] m_HeroMenuWindow;

	public GameObject m_EquipsDataBtn;
	public GameObject m_CloseEquipsDataBtn;

	public UILabel m_HeroLv;
	public UILabel m_HeroName;
	public UILabel m_HeroCost;
	public UILabel m_HeroAttrib_HP;
	public UILabel m_HeroAttrib_ATK;
	public UILabel m_HeroAttrib_DEF;

	public UISprite m_HeroFace;
	public UISprite m_HeroRank;
	public UISprite m_HeroJob;

	public UIButton[] m_Btns;
	public UILabel  m_HeroRankUpTitle;
	public UIGrid m_BtnsGrid;

	public GameObject m_EquipsData;

	public GameObject[] m_EquipsDatas;
	public UISprite[] m_EquipsDataPics;
	public UILabel[] m_EquipsDataRanks;
	public UILabel[] m_EquipsDataNames;
	public UILabel[] m_EquipsDataHPs;
	public UILabel[] m_EquipsDataDEFs;
	public UILabel[] m_EquipsDataATKs;
	public UILabel[] m_EquipsDataCRTs;
	
	/// <summary>
	/// Static, so it is shared by every instance. It is set only by UpdateData with a non-null
	/// record, and the click handlers, SendSellHero and ObjShow(bool) read it.
	/// </summary>
	public static DB_HERO_DATA m_HeroDBData = null;

	/// <summary>
	/// The sell confirmation dialog. It is destroyed before a new one is made and whenever the menu
	/// is shown again, so at most one exists.
	/// </summary>
	private AlertYesNo m_YesNoWnd;
	
	/// <summary>
	/// Wires handlers to buttons by index, so m_Btns needs at least nine entries. Index 1 is hidden
	/// and gets no handler. UpdateData toggles indices 2, 3 and 5 to 8, which leaves 0 and 4 always
	/// visible.
	/// </summary>
	void Start ()
	{
		UIEventListener.Get(m_Btns[0].gameObject).onClick = OnClickBtn01;
		m_Btns[1].gameObject.SetActive(false);	
		UIEventListener.Get(m_Btns[2].gameObject).onClick = OnClickBtn03;
		UIEventListener.Get(m_Btns[3].gameObject).onClick = OnClickBtn04;
		UIEventListener.Get(m_Btns[4].gameObject).onClick = OnClickBtn05;
		UIEventListener.Get(m_Btns[5].gameObject).onClick = OnClickBtn06;
		UIEventListener.Get(m_Btns[6].gameObject).onClick = OnClickBtn07;
		UIEventListener.Get(m_Btns[7].gameObject).onClick = OnClickBtn08;
		UIEventListener.Get(m_Btns[8].gameObject).onClick = OnClickBtn09;

		UIEventListener.Get(m_EquipsDataBtn).onClick = OpenEquipsData;
		UIEventListener.Get(m_CloseEquipsDataBtn).onClick = CloseEquipsData;
	}

	public void UpdateData(DB_HERO_DATA heroDBData)
	{
		// A null record hides the window and returns before m_HeroDBData is written, so the
		// previous hero stays stored.
		if (heroDBData == null)
		{
			gameObject.SetActive(false);
			return;
		}
		else
		{
			if(!gameObject.activeSelf)
				gameObject.SetActive(true);
		}

		CountObj.ShowCountObj(CountObj.CountType.HF_CT_HEROLEVELUP, GData.PlayerParams.GetInteractive() > 0 ? -2 : 0);

		m_HeroDBData = heroDBData;

		// Gates: equipment needs its switch and level 25. Rank-up needs level 5. Sell needs
		// CanFire, CanDelete and CanSell. Explode adds its switch and level 35 to the sell checks.
		// Buttons 7 and 8 share the princess switch and level 20.
		m_Btns[2].gameObject.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_EQUIPMENT) && (GData.PlayerParams.m_SelfData.nLevel >= 25));
		m_Btns[3].gameObject.SetActive(GData.PlayerParams.m_SelfData.nLevel >= 5);
		m_Btns[5].gameObject.SetActive(heroDBData.CanFire() && _HERODATA_.CanDelete(heroDBData.uXID) && _HERODATA_.CanSell(heroDBData.uXID));
		m_Btns[6].gameObject.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_EXPLODE) && GData.PlayerParams.m_SelfData.nLevel >= 35 && heroDBData.CanFire() && _HERODATA_.CanDelete(heroDBData.uXID) && _HERODATA_.CanSell(heroDBData.uXID));
		m_Btns[7].gameObject.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_PRINCESS)&& GData.PlayerParams.m_SelfData.nLevel >= 20);
		m_Btns[8].gameObject.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_PRINCESS) && GData.PlayerParams.m_SelfData.nLevel >= 20 );

		// heroNow comes from the full record. heroOld is built from the XID and level alone, and
		// is used below as the base that every bonus figure is measured against.
		ProtoHero heroNow = new ProtoHero(heroDBData);
		ProtoHero heroOld = new ProtoHero(heroDBData.uXID, heroDBData.nLevel, CTeamPos.TEAM_POS_NONE);
		_EQUIPDATA_ weaponData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uWeapon);
		_EQUIPDATA_ armorData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uArmor);
		// Each lookup may return null, and the weapon, armor and special-name sections below
		// handle null separately.
		_SPECIALNAMEDATA_ specialNameData = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(heroDBData.uSPNameXID);

		m_HeroRankUpTitle.text = heroNow.XmlData.cRank == (byte)HERO_DATA.CHG_RANK.AWAKENING ? _STRINGDATA_.GetString(1511) : _STRINGDATA_.GetString(1109);
		m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), heroNow.nLevel);
		m_HeroName.text = heroNow.XmlData.pName;
		m_HeroCost.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_COST_TEXT) + ":" + heroNow.XmlData.uCost;
		// The face starts at zero scale. SetHeroIcon, passed as the load callback with heroNow,
		// then rescales from whatever scale the sprite has by then.
		m_HeroFace.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		m_HeroFace.LoadAndSetIconEx(heroNow.GroupData.uSDPicID + "w-00", heroNow.GroupData.pPicPath, "ResDATA/MERC_PIC/" + heroNow.GroupData.pPicPath + "/", SetHeroIcon, heroNow);


		// Only awakened heroes of the DEITY or HARD type get a reskinned background and windows.
		// NORMAL keeps the current sprites.
		if(heroNow.XmlData.cRank == (byte)HERO_DATA.CHG_RANK.AWAKENING)
		{
			switch(heroNow.XmlData.cRankType)
			{
			case (byte)TRANSFORM_RANK_VARIA.NORMAL:
				break;
			case (byte)TRANSFORM_RANK_VARIA.DEITY:           
				m_HeroMenuBG.LoadAndSetIconExbyAtlas("Deified_MenuBG", "ui14", false);
                foreach(UISprite window in m_HeroMenuWindow)
                    window.LoadAndSetIconExbyAtlas("Deified_Window", "ui14", false);
				break;
			case (byte)TRANSFORM_RANK_VARIA.HARD:            
				m_HeroMenuBG.LoadAndSetIconExbyAtlas("Enchanted_MenuBG", "ui14", false);
                foreach(UISprite window in m_HeroMenuWindow)
                    window.LoadAndSetIconExbyAtlas("Enchanted_Window", "ui14", false);
                break;
			}
		}

        // The rank ball comes from the same picture name in either case, but from a different
        // atlas depending on the country check.
        if (GData.CheckCountry_TI())
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(heroNow.XmlData.cRank, GData.GetCountryString()), "uiHeroBall", true);
        }
        else
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(heroNow.XmlData.cRank, GData.GetCountryString()), "ui_common01", true);
        }
		switch(heroNow.XmlData.cAttrib)
		{
		case (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK:		m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);	break;
		case (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:		m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);	break;
		case (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC:		m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);	break;
		}
		
		if(weaponData == null)
			m_EquipsDatas[0].SetActive(false);
		else
		{
			m_EquipsDatas[0].SetActive(true);
			m_EquipsDataPics[0].LoadAndSetIconExbyItemIcon(weaponData.pIcon, weaponData.pPath);
			m_EquipsDataRanks[0].text = weaponData.cRank.ToString();
			m_EquipsDataNames[0].text = weaponData.pName;
			// A stat with zero reinforcement shows "0" even if the weapon has base stats.
			// Otherwise the value is base × (points × 1% + rate) + points × 50 + flat. For
			// example, nHPMax 1000, 3 points, rate 0.1 and nHP 20 give 1000 × 0.13 + 150 + 20 =
			// 300 before Utility.ToInt. DEF and ATK use 5 per point.
			m_EquipsDataHPs[0].text = heroDBData.uWReinHP == 0 ? "0" : (Utility.ToInt(heroOld.nHPMax * (heroDBData.uWReinHP * 0.01f + weaponData.fHPRate)
				+ heroDBData.uWReinHP * 50f + weaponData.nHP)).ToString();
			m_EquipsDataDEFs[0].text = heroDBData.uWReinDEF == 0 ? "0" : (Utility.ToInt(heroOld.nDEF * (heroDBData.uWReinDEF * 0.01f + weaponData.fDEFRate)
				+ heroDBData.uWReinDEF * 5f + weaponData.nDEF)).ToString();
			m_EquipsDataATKs[0].text = heroDBData.uWReinATK == 0 ? "0" : (Utility.ToInt(heroOld.nATK * (heroDBData.uWReinATK * 0.01f + weaponData.fATKRate)
				+ heroDBData.uWReinATK * 5f + weaponData.nATK)).ToString();
			// Crit is not rounded: fCRIT × points% + points% + weapon fCRIT, times 100. For
			// example, fCRIT 0.05, 2 points and a weapon crit of 0.03 give about 5.1, shown with
			// "%".
			m_EquipsDataCRTs[0].text = heroDBData.uWReinCRIT == 0 ? "0" : ((heroOld.fCRIT * (heroDBData.uWReinCRIT * 0.01f)	
				+ (heroDBData.uWReinCRIT) * 0.01f + weaponData.fCRIT) * 100f).ToString() + "%";
		}
		
		// Same formulas as the weapon row, using the armor reinforcement fields and the armor
		// data.
		if(armorData == null)
			m_EquipsDatas[1].SetActive(false);
		else
		{
			m_EquipsDatas[1].SetActive(true);
			m_EquipsDataPics[1].LoadAndSetIconExbyItemIcon(armorData.pIcon, armorData.pPath);
			m_EquipsDataRanks[1].text = armorData.cRank.ToString();
			m_EquipsDataNames[1].text = armorData.pName;
			m_EquipsDataHPs[1].text = heroDBData.uAReinHP == 0 ? "0" : (Utility.ToInt(heroOld.nHPMax * (heroDBData.uAReinHP * 0.01f + armorData.fHPRate)
				+ heroDBData.uAReinHP * 50f + armorData.nHP)).ToString();
			m_EquipsDataDEFs[1].text = heroDBData.uAReinDEF == 0 ? "0" : (Utility.ToInt(heroOld.nDEF * (heroDBData.uAReinDEF * 0.01f + armorData.fDEFRate)
				+ heroDBData.uAReinDEF * 5f + armorData.nDEF)).ToString();
			m_EquipsDataATKs[1].text = heroDBData.uAReinATK == 0 ? "0" : (Utility.ToInt(heroOld.nATK * (heroDBData.uAReinATK * 0.01f + armorData.fATKRate)
				+ heroDBData.uAReinATK * 5f + armorData.nATK)).ToString();
			m_EquipsDataCRTs[1].text = heroDBData.uAReinCRIT == 0 ? "0" : ((heroOld.fCRIT * (heroDBData.uAReinCRIT * 0.01f) + heroDBData.uAReinCRIT * 0.01f + armorData.fCRIT) * 100f).ToString() + "%";
		}
		
		// These labels must hold integer strings even when there is no special name, because the
		// stat lines below parse them with Convert.ToInt32.
		if(specialNameData == null)
		{
			m_EquipsDataPics[2].atlas=null;
			m_EquipsDataNames[2].text = string.Empty;
			m_EquipsDataHPs[2].text = "0";
			m_EquipsDataDEFs[2].text = "0";
			m_EquipsDataATKs[2].text = "0";
			m_EquipsDataCRTs[2].text = "0";
		}
		else
		{
			m_EquipsDataPics[2].LoadAndSetIconExbyAtlas(_SPECIALNAMEDATA_.getPicName(heroDBData.uSPNameXID), "ui13", true);
			m_EquipsDataNames[2].text = specialNameData.sName;
			m_EquipsDataHPs[2].text = specialNameData.iEffectHP == 0 ? "0" : specialNameData.iEffectHP.ToString();
			m_EquipsDataDEFs[2].text = specialNameData.iEffectDEF == 0 ? "0" : specialNameData.iEffectDEF.ToString();
			m_EquipsDataATKs[2].text = specialNameData.iEffectATK == 0 ? "0" : specialNameData.iEffectATK.ToString();
			m_EquipsDataCRTs[2].text = "0";
		}
		
		// The special-name row is filled either way. It is only shown under the same princess
		// switch and level 20 condition as buttons 7 and 8.
		m_EquipsDatas[2].SetActive (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_PRINCESS) && 
			GData.PlayerParams.m_SelfData.nLevel >= 20);

		// Bonus = (heroNow − heroOld) + the special-name effect. A zero bonus gives an empty
		// string; otherwise it is a green NGUI colour tag. For example, 1300 − 1000 + 50 gives
		// "[00FF2F]+350".
		string strHP = heroNow.nHPMax - heroOld.nHPMax + Convert.ToInt32(m_EquipsDataHPs[2].text) ==0  ? string.Empty : "[00FF2F]+" + (heroNow.nHPMax - heroOld.nHPMax + Convert.ToInt32(m_EquipsDataHPs[2].text)).ToString();
		string strATK = heroNow.nATK - heroOld.nATK + Convert.ToInt32(m_EquipsDataATKs[2].text) ==0  ? string.Empty :"[00FF2F]+" + (heroNow.nATK - heroOld.nATK + Convert.ToInt32(m_EquipsDataATKs[2].text)).ToString();
		string strDEF = heroNow.nDEF - heroOld.nDEF + Convert.ToInt32(m_EquipsDataDEFs[2].text) ==0  ? string.Empty :"[00FF2F]+" + (heroNow.nDEF - heroOld.nDEF + Convert.ToInt32(m_EquipsDataDEFs[2].text)).ToString();

		// If any reinforcement or a special name exists, the label shows the base plus the green
		// bonus, for example "1000[00FF2F]+350". Otherwise it shows heroNow's total alone.
		m_HeroAttrib_HP.text = (heroNow.uWReinHP > 0 || heroNow.uAReinHP > 0 || specialNameData != null) ? heroOld.nHPMax.ToString() + strHP : heroNow.nHPMax.ToString();
		m_HeroAttrib_ATK.text = (heroNow.uWReinATK > 0 || heroNow.uAReinATK > 0 || specialNameData != null) ? heroOld.nATK.ToString() + strATK : heroNow.nATK.ToString();
		m_HeroAttrib_DEF.text = (heroNow.uWReinDEF > 0 || heroNow.uAReinDEF > 0 || specialNameData != null) ? heroOld.nDEF.ToString() + strDEF : heroNow.nDEF.ToString();

		// The equipment detail panel is closed on every refresh. Only OpenEquipsData shows it.
		m_EquipsData.SetActive(false);

	}
	
	/// <summary>
	/// Shrinks the face to 80% and places it at x −129. It lowers the face by 80% of the group's Y
	/// offset: for example, nOffsetY 10 gives y = 33 − 8 = 25.
	/// </summary>
	private void SetHeroIcon(object obj)
	{
		ProtoHero heroNow = obj as ProtoHero;

		if(heroNow != null)
		{
			m_HeroFace.transform.localScale = new Vector3(m_HeroFace.transform.localScale.x * 0.8f, m_HeroFace.transform.localScale.y * 0.8f, m_HeroFace.transform.localScale.z);	
			m_HeroFace.transform.localPosition = new Vector3(-129, 33f + -(heroNow.GroupData.nOffsetY * 0.8f), -5f);
		}
	}
	
	private void OpenEquipsData(GameObject go)
	{
		m_EquipsData.SetActive(true);
	}
	private void CloseEquipsData(GameObject go)
	{
		m_EquipsData.SetActive(false);
	}
	
	
	void OnClickBtn01(GameObject go)
	{
		OnClickBtn(SubsetType.LEVEL_UP);
	}


	void OnClickBtn03(GameObject go)
	{
		OnClickBtn(SubsetType.EQUIPMENT);
	}
	
	/// <summary>
	/// Picks the rank-up path. With the rank-up-limit switch on, a hero at AWAKENING or above needs
	/// uRankUp2 or uRankUp3 to take the awakening route; otherwise uRankUp is needed. With the
	/// switch off, only uRankUp is checked. Item data is reloaded first, and the window opens in
	/// the response callback. A missing target shows note 1507 or 1138 instead.
	/// </summary>
	void OnClickBtn04(GameObject go)
	{
		ProtoHero heroNow = new ProtoHero(m_HeroDBData);
		
		if (heroNow.XmlData == null)
			return;

		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SNSF_HERORANKUP_LIMIT))
		{
            if (heroNow.XmlData.cRank >= (byte)HERO_DATA.CHG_RANK.AWAKENING)
            {
                if (heroNow.XmlData.uRankUp2 != 0 || heroNow.XmlData.uRankUp3 != 0)
                {
                    NetworkTask.PostPacket(new C2M_ReloadItemData(), OnClickBtn04_3 , null);
                }
                else
                {
                    MainTask.m_MainTask.SendNote(1507);
                    return;
                }
            }
            else
            {
                if(heroNow.XmlData.uRankUp != 0)
                {
                    NetworkTask.PostPacket(new C2M_ReloadItemData(), OnClickBtn04_2, null);
                }
                else
                {
                    MainTask.m_MainTask.SendNote(1138);
                    return;
                }
            }
        }
		else
		{
            if (heroNow.XmlData.uRankUp != 0)
            {
                NetworkTask.PostPacket(new C2M_ReloadItemData(), OnClickBtn04_2, null);
            }
            else
            {
                MainTask.m_MainTask.SendNote(1138);
                return;
            }
        }
    }

	/// <summary>
	/// Runs when the item reload answers. A false state does nothing. The level check repeats the
	/// button's level 5 gate and formats that number into string 5705.
	/// </summary>
	void OnClickBtn04_2(bool bState, object param)
	{
		if(bState)
		{
			if(GData.PlayerParams.m_SelfData.nLevel < 5)
			{
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), 5.ToString()));
				return;
			}
			
			OnClickBtn(SubsetType.RANK_UP);
		}
	}

	/// <summary>
	/// Same as OnClickBtn04_2, but it opens the awakening rank-up window.
	/// </summary>
	void OnClickBtn04_3(bool bState, object param)
	{
		if(bState)
		{
			if(GData.PlayerParams.m_SelfData.nLevel < 5)
			{
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), 5.ToString()));
				return;
			}
			
			OnClickBtn(SubsetType.RANK_UP_AWAKENING);
		}
	}
	
	/// <summary>
	/// Does not slide the menu away. Any existing detail window is destroyed, and a new one is
	/// created under MainScreen's parent for the current hero.
	/// </summary>
	void OnClickBtn05(GameObject go)
	{
		if (HeroDetailWnd.m_Self != null)
		{
			HeroDetailWnd.DestroyWnd();
		}
		
		HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), m_HeroDBData, true, true, false);
	}
	
	/// <summary>
	/// Builds the sell confirmation. Rank 2 and below use string 1126 with the count 1 and the sell
	/// price. Higher ranks use string 1127, which also takes the rank and the charm points.
	/// Choosing Yes calls SendSellHero.
	/// </summary>
	void OnClickBtn06(GameObject go)
	{
		if (m_HeroDBData == null)
			return;
		
		if(!m_HeroDBData.CanFire())
			return;

        if(!_HERODATA_.CanSell(m_HeroDBData.uXID))
            return;
		
		ProtoHero stProtoHero = new ProtoHero(m_HeroDBData);
		
		int charm_point = _HERODATA_.GetCharm(m_HeroDBData);
		
		// DestroyImmediate removes the old dialog before a new one is assigned, so two dialogs
		// never stack.
		if (m_YesNoWnd != null)
		{
			DestroyImmediate(m_YesNoWnd.gameObject);
		}

		if(stProtoHero.XmlData.cRank <= 2)
			m_YesNoWnd = AlertYesNo.Create(transform, new Vector3(0f, 0f, -200f), string.Format(_STRINGDATA_.GetString(1126), 1, stProtoHero.XmlData.SellPrice()), SendSellHero);
		else
			m_YesNoWnd = AlertYesNo.Create(transform, new Vector3(0f, 0f, -200f), string.Format(_STRINGDATA_.GetString(1127), 1, stProtoHero.XmlData.cRank, stProtoHero.XmlData.SellPrice(), charm_point), SendSellHero);
	}
	
	void OnClickBtn07(GameObject go)
	{
		//爆炸窗口
		OnClickBtn(SubsetType.EXPLODE);
	}
	
	void OnClickBtn08(GameObject go)
	{
		//公主窗口
		OnClickBtn(SubsetType.PRINCESS);
	}
	
	void OnClickBtn09(GameObject go)
	{
		OnClickBtn(SubsetType.MADEL);
	}
	
	/// <summary>
	/// Slides this menu 800 units left through MainScreen. The type travels in the object array to
	/// OpenCallBack, which runs once the slide is done.
	/// </summary>
	void OnClickBtn(SubsetType type)
	{
		MainScreen.self.ShowMenu(gameObject, new Transform[]{transform}, Enumerable.Repeat(new Vector3(-800f, 0.0f, 0.0f), 1).ToArray(), false, false, OpenCallBack, new object[]{type});
	}
	
	/// <summary>
	/// An empty or null argument array is ignored. Otherwise the menu is hidden before the
	/// sub-window opens.
	/// </summary>
	void OpenCallBack(object[] objs)
	{
		if(objs == null || objs.Length == 0)
			return;
		
		gameObject.SetActive(false);
		OpenWndCallBack((SubsetType)(byte)objs[0]);
	}
	
	/// <summary>
	/// Reads m_HeroDBData at the moment Yes is pressed, repeats the CanFire check, and sends one
	/// unique ID in the array.
	/// </summary>
	void SendSellHero()
	{
		if (m_HeroDBData == null)
			return;
		
		if (!m_HeroDBData.CanFire())
			return;
		
		C2M_FireHero packet = new C2M_FireHero();
		packet.lUniqID = new long[] { m_HeroDBData.lUniqID };
		
		NetworkTask.PostPacket(packet);
	}

	/// <summary>
	/// Re-reads the hero by unique ID, so m_HeroDBData must be set beforehand. If the hero is gone,
	/// TryGetValue leaves null, and with bShow true, UpdateData(null) hides the window again.
	/// </summary>
	public void ObjShow(bool bShow)
	{
		DB_HERO_DATA heroDBData = null;

		GData.PlayerParams.m_HeroDatas.TryGetValue(m_HeroDBData.lUniqID, out heroDBData);

		ObjShow(bShow, heroDBData);
	}

	/// <summary>
	/// Places the menu 50 units in front of its parent and slides it back by +800, the reverse of
	/// OnClickBtn's −800. The data is refreshed after the slide starts.
	/// </summary>
	public void ObjShow(bool bShow, DB_HERO_DATA heroDBData)
	{
		gameObject.SetActive(bShow);

		if(bShow)
		{
			if (m_YesNoWnd != null)
			{
				DestroyImmediate(m_YesNoWnd.gameObject);
			}

			transform.position = transform.parent.position + new Vector3(0f, 0f, -50f);
			MainScreen.self.ShowMenu(gameObject, new Transform[]{transform}, Enumerable.Repeat(new Vector3(800f, 0.0f, 0.0f), 1).ToArray());
			UpdateData(heroDBData);
		}
	}

	/// <summary>
	/// Each case opens its window and records HERO_MENU_WND → child with BackKeys, so going back
	/// returns here. MAX_LEVEL_UP sets HeroLevelUpWnd.m_Type before opening; LEVEL_UP leaves it as
	/// it is. DETAIL does nothing. SELL plays back only when BackKeys reports this menu as the
	/// child type.
	/// </summary>
	public void OpenWndCallBack(SubsetType type)
	{
		switch(type)
		{
		case SubsetType.LEVEL_UP:
			MainScreen.self.OpenHeroLevelUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_LEVEL_UP_WND);
			break;
		case SubsetType.MAX_LEVEL_UP:
			HeroLevelUpWnd.m_Type = C2M_LevelUpHero.HeroLeveUpType.HLU_Max;
			MainScreen.self.OpenHeroLevelUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_LEVEL_UP_WND);
			break;
		case SubsetType.EQUIPMENT:
			MainScreen.self.OpenEquipWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.EQUIP_WND);
			break;
		case SubsetType.RANK_UP:
			MainScreen.self.OpenHeroRankUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_RANK_UP_WND);
			break;
		case SubsetType.RANK_UP_AWAKENING:
			MainScreen.self.OpenHeroRankUpAwakeningWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_RANK_UP_AWAKENING_WND);
			break;
		case SubsetType.DETAIL:
			break;
		case SubsetType.SELL:
			if (BackKeys.self.GetChildType() == BackKeys.BackBtnType.HERO_MENU_WND)
				BackKeys.self.PlayBack();
			break;
		case SubsetType.EXPLODE:
			MainScreen.self.OpenHeroExplodeWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_EXPLODE_WND);
			break;
		case SubsetType.PRINCESS:
			MainScreen.self.OpenPrincessWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.PRINCESS_WND);
			break;
		case SubsetType.MADEL:
			MainScreen.self.OpenMadelCollectionWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.MADEL_COLLECTION_WND);
			break;
		}
	}
}
