/*
 * Drives one adventure slot in the adventure window. It shows the chosen hero's animated figure,
 * the map, title, duration, experience and reward item, and turns button clicks into start,
 * finish, speed-up and cancel requests sent through NetworkTask.PostPacket. Callers set the hero,
 * the map group and, for a running adventure, m_AdvantureDBData, then call SetData, which picks
 * one of four button states: unavailable, go, waiting or get. While a running adventure is
 * unfinished, Update polls CheckIsFinish every frame, which counts down against server time and
 * switches the slot to the get state once the finish time passes. The hero figure is a MapHeroObj
 * loaded on first need and reused, and its sprite-load callbacks set the wait, run or cheer
 * animation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

public class AdvantureObj : MonoBehaviour 
{
	#region Enum
	/// <summary>
	/// Enum names double as sprite names through ToString. SetTitleNameAndMap casts the data's
	/// nMapType to this enum, so 0 gives advanture_null and 3 gives advanture_grass.
	/// </summary>
	public enum MapName
	{
		advanture_null,
		advanture_desert,
		advanture_fire,
		advanture_grass,
		advanture_ice,
		advanture_magic,
		advanture_sea,
		advanture_shine,
	}
	
	/// <summary>
	/// Names are used as button sprite names through ToString.
	/// </summary>
	public enum BtnType
	{
		getbtn,
		getbtn_hover,
		gobtn,
		gobtn_hover,
		gobtn_dark,
	}
	#endregion
	
	#region Delegate
	public delegate void ShowItem(_ITEMDATA_ ItemData);
	#endregion
	
	#region Var
	public UISprite m_Map;
	public UISprite m_Reward;
	
	public UISprite m_AdvanturePic;
	
	public UISprite m_EndMarkPic;
	
	public UILabel m_Title;
	public UILabel m_GoOrGetBtnName;
	public UILabel m_Time;
	public UILabel m_Exp;
	
	public UIImageButton m_GoOrGetBtn;
	
	public GameObject m_EndMark;
	
	public GameObject m_CanNotClickShow;
	public GameObject m_AdvantureSetArea;
	public GameObject m_WaitFinishShow;
	
	public GameObject m_CancelBtn;
	public GameObject m_AddSpeedBtn;
	
	public GameObject m_ItemTipBtn;
	
	public Transform m_HeroPicTransform;
	
	public UIEventListener.VoidDelegate m_ClickMap;
	
	/// <summary>
	/// Hero assigned to this slot. CanAction, BothSetData and the sprite callbacks all read it, and
	/// the last two dereference it without a null check.
	/// </summary>
	public DB_HERO_DATA m_HeroDBData = null;
	/// <summary>
	/// Record of the running adventure. When it is non-null, SetData shows the running or finished
	/// state and rebuilds the hero and adventure data from it, instead of using the fields set by
	/// SetHero and SetMap.
	/// </summary>
	public DB_ADVANTURE_DATA m_AdvantureDBData = null;
	/// <summary>
	/// Level-specific adventure entry, taken from _ADVANTRUE_.GetAdvantureData with the group ID
	/// and the hero's level.
	/// </summary>
	public _ADVANTRUE_ m_AdvantureData = null;
	/// <summary>
	/// A value of 0 means no map group is chosen, and both SetData and CanAction treat it as unset.
	/// </summary>
	public int m_nGroupID = 0;
	/// <summary>
	/// Slot index sent in every start, finish, speed-up and remove request.
	/// </summary>
	public byte m_cIndex;
	
	public ShowItem m_ShowItemTip = null;
	public MapHeroObj m_MapHeroObj;
	
	/// <summary>
	/// CheckIsFinish sets this once the finish time passes. It stops the polling in Update and lets
	/// the go-or-get button send the finish request. SetData resets it only when no running record
	/// is present.
	/// </summary>
	private bool m_bFinish = false;
	#endregion
	
	#region Event
	void Start()
	{
		// Listeners are bound once here. The handlers read the current fields at click time, so
		// later SetData calls need no rebinding.
		UIEventListener.Get(m_GoOrGetBtn.gameObject).onClick = GoOrGetBtn;
		UIEventListener.Get(m_AddSpeedBtn.gameObject).onClick = AddSpeed;
		UIEventListener.Get(m_CancelBtn.gameObject).onClick = IsRemoveAdvanture;
		UIEventListener.Get(m_ItemTipBtn).onClick = ShowItemTip;
	}
	
	/// <summary>
	/// Shared handler for the go-or-get button. Which branch runs depends on whether a running
	/// record exists.
	/// </summary>
	private void GoOrGetBtn(GameObject Obj)
	{
		if(CanAction() == false)
		{
			return;
		}
		
		if(m_AdvantureDBData != null)
		{
			// Clicking during a running but unfinished adventure does nothing; in that state
			// SetWaitFinishShow has hidden the button.
			if(m_bFinish == true)
			{
				// The claim is refused while the inventory is full, so no finish request is sent.
				if(GData.PlayerParams.IsItemFull() == true)
				{
					AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0.0f,0.0f,-1500.0f),_STRINGDATA_.GetString(4917),null,false);
					return;
				}
				
				C2M_FinishAdvanture task = new C2M_FinishAdvanture();
				task.cIndexs = new byte[]{m_cIndex};
				
				NetworkTask.PostPacket(task);
			}
		}
		else
		{
			// Item-cost adventures ask for confirmation first, and StartAdvanture then runs only
			// from the dialog's callback. Other cost types start at once.
			if(m_AdvantureData.cCostType == _ADVANTRUE_.CostType.COSTTYPE_ITEM)
			{
				_ITEMDATA_ ItemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(1012);
				string pName = ItemData.pName;
				
				DB_ITEM_DATA CostItem = GData.PlayerParams.FindItem(1012);
				
				string pAlertContent = string.Empty;
				
				string pHaveCost = string.Empty;
				
				// The same format string takes its two arguments in swapped order for JP. The
				// price comes from the special product looked up with the adventure's nCostNum.
				string pNotHaveCost = GData.CheckCountry_JP()?string.Format(_STRINGDATA_.GetString (4318),_STRINGDATA_.GetString(102),GData.PlayerParams.GetSpecialProduct((uint)(m_AdvantureData.nCostNum)).uShopProductPrice.ToString()):string.Format(_STRINGDATA_.GetString (4318),GData.PlayerParams.GetSpecialProduct((uint)(m_AdvantureData.nCostNum)).uShopProductPrice.ToString(),_STRINGDATA_.GetString(102));
				
				// If at least one item 1012 is owned, the dialog names the item and the owned
				// count instead of the shop price.
				if(CostItem != null && CostItem.uNum > 0)
				{
					pHaveCost = string.Format(_STRINGDATA_.GetString (4318),pName,string.Empty) + "\n" 
					          + string.Format(_STRINGDATA_.GetString (5499),pName,CostItem.uNum.ToString() + _STRINGDATA_.GetString (4905))  + "\n"
							  + _STRINGDATA_.GetString (4930);
					
					pAlertContent = pHaveCost;
				}
				else
				{
					pAlertContent = pNotHaveCost;
				}
				
				AlertYesNo.Create(GData.m_MainPanel.transform,new Vector3(0.0f,0.0f,-1300.0f),pAlertContent,new AlertYesNo.OnCallBack(StartAdvanture),null,string.Empty,string.Empty,false,false,false,false);
			}
			else
			{
				StartAdvanture();
			}
		}
		
	}
	
	/// <summary>
	/// Speed-up applies only to a running adventure. It mirrors the start prompt but uses item 1011
	/// and special product 6002, and it sends its request from UsePointFinishAdvanture after
	/// confirmation.
	/// </summary>
	private void AddSpeed(GameObject Obj)
	{
		if(CanAction() == false)
		{
			return;
		}
		
		if(m_AdvantureDBData != null)
		{
			_ITEMDATA_ ItemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(1011);
			string pName = ItemData.pName;
			
			DB_ITEM_DATA CostItem = GData.PlayerParams.FindItem(1011);
			
			string pAlertContent = string.Empty;
			
			string pHaveCost = string.Empty;
			
			string pNotHaveCost = GData.CheckCountry_JP()?string.Format(_STRINGDATA_.GetString (4319),_STRINGDATA_.GetString(102),GData.PlayerParams.GetSpecialProduct(6002).uShopProductPrice.ToString()):string.Format(_STRINGDATA_.GetString (4319),GData.PlayerParams.GetSpecialProduct(6002).uShopProductPrice.ToString(),_STRINGDATA_.GetString(102));
			
			if(CostItem != null && CostItem.uNum > 0)
			{
				pHaveCost = string.Format(_STRINGDATA_.GetString (4319),pName,string.Empty) + "\n" 
				          + string.Format(_STRINGDATA_.GetString (5499),pName,CostItem.uNum.ToString() + _STRINGDATA_.GetString (4905))  + "\n"
						  + _STRINGDATA_.GetString (4930);
				
				pAlertContent = pHaveCost;
			}
			else
			{
				pAlertContent = pNotHaveCost;
			}

			AlertYesNo.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1500.0f),pAlertContent,new AlertYesNo.OnCallBack(UsePointFinishAdvanture),null,string.Empty,string.Empty,false,false,false,false);
		}
	}
	
	/// <summary>
	/// Cancel applies only to a running adventure. It asks for confirmation and sends the remove
	/// request from RemoveAdvanture.
	/// </summary>
	private void IsRemoveAdvanture(GameObject Obj)
	{
		if(CanAction() == false)
		{
			return;
		}
		
		if(m_AdvantureDBData != null)
		{
			AlertYesNo.Create(GData.m_MainPanel.transform,new Vector3(0.0f,0.0f,-1300.0f),_STRINGDATA_.GetString (4320),new AlertYesNo.OnCallBack(RemoveAdvanture),null,string.Empty,string.Empty,false,false,false,false);
		}
	}
	
	/// <summary>
	/// Shows the reward item's tip. It reuses the shared ItemTipWnd instance when one exists and
	/// creates one otherwise.
	/// </summary>
	private void ShowItemTip(GameObject Obj)
	{
		_ITEMDATA_ Data = _GAMEDATA_<uint,_ITEMDATA_>.GetData(m_AdvantureData.uItemID);
		
		if(Data == null)
		{
			return;
		}
		
		if(GeneralWnd<ItemTipWnd>.m_Self == null)
		{
			ItemTipWnd.Create(MainScreen.self.gameObject.transform,new Vector3(0.0f,0.0f,-150.0f),true);
			
			// cType 2 selects the equipment layout of the tip; every other type uses the item
			// layout.
			if(Data.cType != 2)
			{
				GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Data);
			}
			else
			{
				GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Data);
			}
			
		}
		else
		{
			NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject,true);
			
			if(Data.cType != 2)
			{
				GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Data);
			}
			else
			{
				GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Data);
			}
		}
		
		// Registers the tip with the back-key stack so the back key can close it.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL,BackKeys.BackBtnType.ITEM_TIP_WND);
	}
	
	/// <summary>
	/// Polling stops once m_bFinish is set, so the finish branch of CheckIsFinish does not repeat
	/// every frame.
	/// </summary>
	private void Update()
	{
		if(m_AdvantureDBData != null && m_bFinish == false)
		{
			CheckIsFinish();
		}
	}
	#endregion
	
	#region 內部實作
	/// <summary>
	/// Formats the time-of-day part of the value as zero-padded hh:mm:ss, so 5 h 7 min 9 s returns
	/// "05:07:09". Days are not shown.
	/// </summary>
	private string GetTimeShow(System.DateTime clock)
	{
		string Hour = clock.Hour < 10 ? "0" + clock.Hour : clock.Hour.ToString();
		string Minute = clock.Minute < 10 ? "0" + clock.Minute : clock.Minute.ToString();
		string Second = clock.Second < 10 ? "0" + clock.Second : clock.Second.ToString();
		
		return Hour + ":" + Minute + ":" + Second;
	}
	#endregion
	
	#region 對外接口
	/// <summary>
	/// The remaining time is lFinishTime minus server time, and new DateTime(long) reads that
	/// difference as ticks. With 90 minutes left the difference is 54,000,000,000 ticks, which
	/// shows as "01:30:00".
	/// </summary>
	private void CheckIsFinish()
	{
		long nTime = m_AdvantureDBData.lFinishTime - GData.PlayerParams.GetServerTimeTicks();
		
		if(nTime > 0)
		{
			m_Time.text = GetTimeShow(new System.DateTime(nTime));
		}
		else
		{
			// At or past the finish time, the slot switches to the get button, shows 00:00:00,
			// marks itself finished and swaps the hero to the cheer sprite.
			SetGetBtn ();
			
			DateTime time = new DateTime(1,1,1,0,0,0);
			
			m_Time.text = GetTimeShow(time);
			m_bFinish = true;
			
			_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
			_HEROGROUPDATA_ HeroGroupData = HeroData == null ? null : _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
			
			if(m_MapHeroObj == null)
			{
				// The figure is loaded once and parented under m_HeroPicTransform with its
				// transform reset, so it sits at the picture anchor. The animation object stays
				// hidden until the sprite callback configures it.
				m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj","ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				
				m_MapHeroObj.transform.parent = m_HeroPicTransform;
				m_MapHeroObj.transform.localPosition = Vector3.zero;
				m_MapHeroObj.transform.eulerAngles = Vector3.zero;
				m_MapHeroObj.transform.localScale = Vector3.one;
				
				m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
			}
				
			if(HeroGroupData != null)
				m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(HeroGroupData.uSDPicID + "c-" + "00",HeroGroupData.pPicPath,"ResDATA/MERC_PIC/"+ HeroGroupData.pPicPath + "/",ModifyHeroCheerObj,m_MapHeroObj.gameObject,true,true);
		}
	}
	
	/// <summary>
	/// Sends the speed-up request for this slot. Only the AddSpeed confirmation calls it.
	/// </summary>
	private void UsePointFinishAdvanture()
	{
		C2M_UsePointFinishAdvanture task = new C2M_UsePointFinishAdvanture();
		
		task.cIndexs = m_cIndex;
		
		NetworkTask.PostPacket(task);
	}
	
	private void RemoveAdvanture()
	{
		C2M_RemoveAdvanture task = new C2M_RemoveAdvanture();
		
		task.cIndex = m_cIndex;
		
		NetworkTask.PostPacket(task);
	}
	
	/// <summary>
	/// Returns true only when a hero, a nonzero group ID and level-specific adventure data are all
	/// set. Every click handler except ShowItemTip returns early when it is false.
	/// </summary>
	public bool CanAction()
	{
		if(m_HeroDBData == null)
		{
			return false;
		}
		
		if(m_nGroupID == 0 || m_AdvantureData == null)
		{
			return false;
		}
		
		return true;
		
	}
	
	/// <summary>
	/// Sends single-element arrays that pair this slot's hero unique ID, group ID and index.
	/// </summary>
	private void StartAdvanture()
	{
		C2M_StartAdvanture activeTask = new C2M_StartAdvanture();
		
		activeTask.lHeroUniqIDs = new long[]{m_HeroDBData.lUniqID};
		activeTask.nGroupIDs = new int[]{m_nGroupID};
		activeTask.cIndexs = new byte[]{m_cIndex};
		
		NetworkTask.PostPacket(activeTask);
	}
	
	/// <summary>
	/// Only an idle slot forwards the click to m_ClickMap, passing this slot's GameObject; a
	/// running slot ignores map clicks.
	/// </summary>
	public void OpenSelectAdvantureMapWnd(GameObject Obj)
	{
		if(m_AdvantureDBData == null)
		{
			if(m_ClickMap != null)
			{
				m_ClickMap(gameObject);
			}
		}
	}
	
	/// <summary>
	/// A null adventure or a zero group leaves the stored map untouched, and a null hero leaves the
	/// stored hero. Partial updates therefore keep earlier choices before SetData redraws.
	/// </summary>
	public void SetData(DB_HERO_DATA heroData,_ADVANTRUE_ advantureData,int nGroupId)
	{
		if(advantureData != null && nGroupId != 0)
		{
			m_AdvantureData = advantureData;
			m_nGroupID = nGroupId;
		}
		
		if(heroData != null)
		{
			m_HeroDBData = heroData;
		}
		
		SetData();
	}
	
	public void SetData()
	{
		// The reward display is cleared first. BothSetData or the running branch fill it again
		// when adventure data exists.
		NoShowReward();
		
		m_EndMark.SetActive(false);
		
		// With no running record the slot is idle. A missing hero or group gives the unavailable
		// state, and having both gives the go button.
		if(m_AdvantureDBData == null)
		{
			m_bFinish = false;
			
			m_WaitFinishShow.SetActive(false);
			
			//尚未設定過
			if(m_nGroupID == 0 || m_HeroDBData == null)
			{
				if(m_HeroDBData != null)
				{
					_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
					_HEROGROUPDATA_ HeroGroupData = HeroData == null ? null : _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
					
					if(m_MapHeroObj == null)
					{
						m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj","ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				
						m_MapHeroObj.transform.parent = m_HeroPicTransform;
						m_MapHeroObj.transform.localPosition = Vector3.zero;
						m_MapHeroObj.transform.eulerAngles = Vector3.zero;
						m_MapHeroObj.transform.localScale = Vector3.one;
						
						m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
					}
					
					if(HeroGroupData != null)
						m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(HeroGroupData.uSDPicID + "w-" + "00",HeroGroupData.pPicPath,"ResDATA/MERC_PIC/"+ HeroGroupData.pPicPath + "/",ModifyHeroWaitObj,m_MapHeroObj.gameObject,true,true);
				}
				else
				{
					// With no hero, the figure is destroyed at once so no old hero stays visible.
					// The next use loads it again.
					if(m_MapHeroObj != null)
					{
						DestroyImmediate(m_MapHeroObj.gameObject);
					}
				}
				
				if(m_nGroupID == 0)
				{
					m_Map.spriteName = MapName.advanture_null.ToString();
				
					m_Title.text = _STRINGDATA_.GetString (4302);
				}
				else
				{
					SetTitleNameAndMap(m_AdvantureData);
				}
				
				SetCanNotGoBtn();
			}
			else
			{
				if(m_HeroDBData != null)
				{
					_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
					_HEROGROUPDATA_ HeroGroupData = HeroData == null ? null : _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
					
					if(m_MapHeroObj == null)
					{
						m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj","ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				
						m_MapHeroObj.transform.parent = m_HeroPicTransform;
						m_MapHeroObj.transform.localPosition = Vector3.zero;
						m_MapHeroObj.transform.eulerAngles = Vector3.zero;
						m_MapHeroObj.transform.localScale = Vector3.one;
						
						m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
					}
					
					if(HeroGroupData != null)
						m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(HeroGroupData.uSDPicID + "w-" + "00",HeroGroupData.pPicPath,"ResDATA/MERC_PIC/"+ HeroGroupData.pPicPath + "/",ModifyHeroWaitObj,m_MapHeroObj.gameObject,true,true);
				}
				
				BothSetData();
				
				SetTitleNameAndMap(m_AdvantureData);
				
				SetGoBtn();
			}
		}
		else
		{
			// In the running branch, the hero comes from the player's hero table by the record's
			// unique ID. The adventure data comes from the record's group and that hero's current
			// level.
			m_HeroDBData = GData.PlayerParams.m_HeroDatas[m_AdvantureDBData.lHeroUniqueID];
			
			m_AdvantureData = _ADVANTRUE_.GetAdvantureData((int)m_AdvantureDBData.uAdvantureGroupID,m_HeroDBData.nLevel);
			
			// With no matching data, the slot stays with its reward cleared and the end mark
			// hidden.
			if(m_AdvantureData == null)
			{
				return;
			}
			
			m_nGroupID = m_AdvantureData.nGroup;
			
			_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
			_HEROGROUPDATA_ HeroGroupData = HeroData == null ? null : _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
			
			if(m_MapHeroObj == null)
			{
				m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj","ResGUI/MapWnd/").GetComponent<MapHeroObj>();
		
				m_MapHeroObj.transform.parent = m_HeroPicTransform;
				m_MapHeroObj.transform.localPosition = Vector3.zero;
				m_MapHeroObj.transform.eulerAngles = Vector3.zero;
				m_MapHeroObj.transform.localScale = Vector3.one;
				
				m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
			}
			
			if(HeroGroupData != null)
				m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(HeroGroupData.uSDPicID + "r-" + "00",HeroGroupData.pPicPath,"ResDATA/MERC_PIC/"+ HeroGroupData.pPicPath + "/",ModifyHeroRunObj,m_MapHeroObj.gameObject,true,true);
			
			m_Exp.text = m_AdvantureData.pExp;
			
			_ITEMDATA_ ItemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(m_AdvantureData.uItemID);
			
			
			if(ItemData != null)
			{
				m_ItemTipBtn.SetActive(true);
				
				m_Reward.LoadAndSetIconExbyItemIcon(ItemData.pIcon,ItemData.pPath);
			}
			
			
			
			SetTitleNameAndMap(m_AdvantureData);
			
			// Checks right away, so a slot that finished while closed shows the get state at once
			// instead of waiting for Update.
			CheckIsFinish();
			
			// Waiting visuals appear only while the adventure is still running; otherwise
			// CheckIsFinish has already set the get button.
			if(m_bFinish == false)
			{
				SetWaitFinishShow();
			}
		}
	}

	private void NoShowReward()
	{
		m_Exp.text = string.Empty;
		m_Reward.spriteName = string.Empty;
		
		m_ItemTipBtn.SetActive(false);
	}
	
	/// <summary>
	/// The title shows the name plus the cost in hours, e.g. "Name(8H)" for nCostTime 8, and the
	/// time label shows 08:00:00. nCostTime must be 0 to 23, because DateTime rejects any other
	/// hour.
	/// </summary>
	private void SetTitleNameAndMap(_ADVANTRUE_ AdvantureData)
	{
		if(AdvantureData == null)
		{
			return;
		}
		
		m_Title.text = AdvantureData.pName + "(" + AdvantureData.nCostTime + "H)";
		
		m_Map.spriteName = ((MapName)AdvantureData.nMapType).ToString();
		
		DateTime time = new DateTime(1,1,1,AdvantureData.nCostTime,0,0);
		
		m_Time.text = GetTimeShow(time);
	}
	
	public void SetMap(SelectMapObj Obj)
	{
		// The first entry of the group list supplies the title, map and duration before any hero
		// level is known. BothSetData picks the level-specific entry once a hero is present.
		_ADVANTRUE_ AdvantureData = _ADVANTRUE_.AdvantureGroupList[Obj.nGroupID][0];

		m_nGroupID = Obj.nGroupID;
		
		DateTime time = new DateTime(1,1,1,AdvantureData.nCostTime,0,0);
		
		m_Time.text = GetTimeShow(time);
		
		SetTitleNameAndMap(AdvantureData);
		
		if(m_HeroDBData != null)
		{
			BothSetData();
			
			SetGoBtn();
		}
	}
	
	/// <summary>
	/// Only the first hero of the list is used, and an empty list changes nothing. If the hero or
	/// group data is missing, the method returns before updating the figure, reward or button,
	/// although m_HeroDBData has already been replaced.
	/// </summary>
	public void SetHero(List<DB_HERO_DATA> HeroDBDatas)
	{
		if(HeroDBDatas.Count > 0)
		{
			
			m_HeroDBData = HeroDBDatas[0];
			
			_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
			
			if(HeroData == null)
			{
				return;
			}
			
			_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
			
			if(HeroGroupData == null)
			{
				return;
			}

			if(m_MapHeroObj == null)
			{
				m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj","ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				
				m_MapHeroObj.transform.parent = m_HeroPicTransform;
				m_MapHeroObj.transform.localPosition = Vector3.zero;
				m_MapHeroObj.transform.eulerAngles = Vector3.zero;
				m_MapHeroObj.transform.localScale = Vector3.one;
				
				m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
			}
			
			m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconEx(HeroGroupData.uSDPicID + "w-" + "00",HeroGroupData.pPicPath,"ResDATA/MERC_PIC/"+ HeroGroupData.pPicPath + "/",ModifyHeroWaitObj,m_MapHeroObj.gameObject,true,true);
			
			if(m_nGroupID != 0)
			{
				BothSetData();
			
				SetGoBtn();
			}
			
			// After a successful pick, this closes the hero selection window and plays the hero's
			// voice.
			if(MainScreen.self.m_AdvantureWnd.m_SelectHeroWnd != null)
			{
				Destroy(MainScreen.self.m_AdvantureWnd.m_SelectHeroWnd.gameObject);
			}
			
			GData.soundManager.PlayVoice("search01",HeroData.uPicid.ToString(),true);
		}
	}
	
	/// <summary>
	/// Requires m_HeroDBData to be non-null. When no entry fits the hero's level, the reward
	/// display stays cleared.
	/// </summary>
	private void BothSetData()
	{
		m_AdvantureData = _ADVANTRUE_.GetAdvantureData(m_nGroupID,m_HeroDBData.nLevel);
		
		if(m_AdvantureData != null)
		{
			m_Exp.text = m_AdvantureData.pExp;
		
			_ITEMDATA_ ItemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(m_AdvantureData.uItemID);
			
			if(ItemData != null)
			{
				m_ItemTipBtn.SetActive(true);
			
				m_Reward.LoadAndSetIconExbyItemIcon(ItemData.pIcon,ItemData.pPath);
			}
		}
	}

	/// <summary>
	/// Go state: the button is clickable with go sprites, and the pressed sprite is the hover
	/// variant.
	/// </summary>
	private void SetGoBtn()
	{
		m_CanNotClickShow.SetActive(false);
		
		m_GoOrGetBtn.gameObject.SetActive(true);
		
		m_GoOrGetBtn.target.spriteName = BtnType.gobtn.ToString();
		m_GoOrGetBtn.normalSprite = BtnType.gobtn.ToString();
		m_GoOrGetBtn.hoverSprite = BtnType.gobtn.ToString();
		m_GoOrGetBtn.pressedSprite = BtnType.gobtn_hover.ToString();
		
		m_GoOrGetBtnName.text = _STRINGDATA_.GetString ( 4306 );
		
		m_EndMark.SetActive(false);
	}
	
	/// <summary>
	/// Get state: hides the waiting visuals and shows the button with get sprites plus the end
	/// mark. The end mark's atlas depends on the JP or TI country check.
	/// </summary>
	private void SetGetBtn()
	{
		m_WaitFinishShow.SetActive(false);
		m_GoOrGetBtn.gameObject.SetActive(true);
		
		m_CanNotClickShow.SetActive(false);
		
		m_GoOrGetBtn.target.spriteName = BtnType.getbtn.ToString();
		m_GoOrGetBtn.normalSprite = BtnType.getbtn.ToString();
		m_GoOrGetBtn.hoverSprite = BtnType.getbtn.ToString();
		m_GoOrGetBtn.pressedSprite = BtnType.getbtn_hover.ToString();
		
		m_GoOrGetBtnName.text = _STRINGDATA_.GetString ( 4305 );
		
		m_EndMark.SetActive(true);
		
		if(GData.CheckCountry_JP ())
		{
			m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark_JP","uiWordForJP",true);
		}
		else if(GData.CheckCountry_TI ())
		{
			m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark_TI","uiWordForTI",true);
		}
		else
		{
			m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark","ui05",true);
		}
	}
	
	/// <summary>
	/// Unavailable state: the button is hidden and the placeholder is shown.
	/// </summary>
	private void SetCanNotGoBtn()
	{
		m_GoOrGetBtn.gameObject.SetActive(false);
		
		m_CanNotClickShow.SetActive(true);

		m_GoOrGetBtnName.text = _STRINGDATA_.GetString ( 4306 );
		
		m_EndMark.SetActive(false);
	}
	
	/// <summary>
	/// Waiting state: the button and its label are hidden, and the waiting picture comes from a
	/// country-specific atlas.
	/// </summary>
	private void SetWaitFinishShow()
	{
		m_GoOrGetBtn.gameObject.SetActive(false);
		
		m_CanNotClickShow.SetActive(false);

		m_GoOrGetBtnName.text = string.Empty;

		m_WaitFinishShow.SetActive(true);
		
		if(GData.CheckCountry_JP ())
		{
			m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing_JP","uiWordForJP",true);
		}
		else if(GData.CheckCountry_TI ())
		{
			m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing_TI","uiWordForTI",true);
		}
		else
		{
			m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing","ui05",true);
		}
	}

	/// <summary>
	/// Load callback for the waiting figure. It ignores its argument and looks up the hero data
	/// again, then sets the "w-" frame prefix at 8 frames per second, looping. It places the figure
	/// at y = -nOffsetY - 88, so nOffsetY 12 gives -100.
	/// </summary>
	private void ModifyHeroWaitObj(object obj)
	{
		_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null)
		{
			return;
		}
		
		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null)
		{
			return;
		}
		
		if(HeroGroupData != null)
		{
			m_MapHeroObj.m_UIAni.namePrefix = HeroGroupData.uSDPicID + "w-";
			m_MapHeroObj.m_UIAni.framesPerSecond = 8;
			
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x,-HeroGroupData.nOffsetY - 88,0.0f);
			
			m_MapHeroObj.m_UIAni.loop = true;
		
			NGUITools.SetActive(m_MapHeroObj.gameObject,true);
		}
	}
	
	/// <summary>
	/// Works like ModifyHeroWaitObj but uses the "r-" running frames.
	/// </summary>
	private void ModifyHeroRunObj(object obj)
	{
		_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null)
		{
			return;
		}
		
		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null)
		{
			return;
		}
		
		if(HeroGroupData != null)
		{
			m_MapHeroObj.m_UIAni.namePrefix = HeroGroupData.uSDPicID + "r-";
			m_MapHeroObj.m_UIAni.framesPerSecond = 8;
			
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x,-HeroGroupData.nOffsetY - 88,0.0f);
			
			m_MapHeroObj.m_UIAni.loop = true;
		
			NGUITools.SetActive(m_MapHeroObj.gameObject,true);
		}
	}
	
	/// <summary>
	/// Uses the same placement with the "c-" frames, but framesPerSecond is 0 instead of the 8 used
	/// by the other two callbacks.
	/// </summary>
	private void ModifyHeroCheerObj(object obj)
	{
		_HERODATA_ HeroData = _GAMEDATA_<uint,_HERODATA_>.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null)
		{
			return;
		}
		
		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null)
		{
			return;
		}
		
		if(HeroGroupData != null)
		{
			m_MapHeroObj.m_UIAni.namePrefix = HeroGroupData.uSDPicID + "c-";
			m_MapHeroObj.m_UIAni.framesPerSecond = 0;
			
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x,-HeroGroupData.nOffsetY - 88,0.0f);
			
			m_MapHeroObj.m_UIAni.loop = true;
		
			NGUITools.SetActive(m_MapHeroObj.gameObject,true);
		}
	}
	#endregion
}
