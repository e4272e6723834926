/*
 * Runs the game's main screen: a grid of menu buttons, the main hero portrait, badge counters, and
 * a gate that lets guided steps and pending popups take over before the screen appears.
 * ObjShow(true) sets the title and background from the main hero's awakening variant and starts
 * the music, then asks IsShowNewHand whether something else should take the screen. Only when it
 * returns false does ObjShow activate the object, run Init, play a one-time greeting and slide the
 * menu in. Init builds the buttons once, and each MainWndListObj sends its click back to
 * OnPressBtn. OnPressBtn either opens a window directly or slides the menu out through ShowMenu
 * and opens the window in the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class MainWnd : MonoBehaviour
{
	public UISprite m_HeroPic;
	public UISprite m_HeroRank;
	public UIButton m_DialogBtn;
	public UIGrid m_MenuGrid;
	public UIButton m_MailBtn;
	public UIButton m_AtlasBtn;
	public GameObject m_MailCounterObj;
	public UILabel m_MailCounterLabel;
	/// <summary>
	/// Buttons created by Init, in display order. Their transforms are also handed to ShowMenu to
	/// animate the menu in and out.
	/// </summary>
	public List<MainWndListObj> m_MenuBtns = new List<MainWndListObj>();
	
	/// <summary>
	/// Main hero wrapper set by SetMainHeroPic. OpenDialogBox reads it, so the portrait must be set
	/// before the dialog button is used.
	/// </summary>
	private ProtoHero m_PHero;
	/// <summary>
	/// Makes the button creation in Init happen once; later calls only reposition the grid and
	/// refresh the portrait and badges.
	/// </summary>
	private bool m_bInit = false;

	// 是否在切换游戏主界面时执行
	private bool m_bShow = false;
	// 【添加】伴唱台词
	private static bool m_bGreetingVoice = false;

	/// <summary>
	/// Pending popup requests consumed by IsShowNewHand, each cleared once its window is opened.
	/// The announcement flag starts true, so the announcement opens on the first eligible display.
	/// </summary>
	public static bool m_bShowDailyGiftWnd = false;
	public static bool m_bShowWeeklyGiftWnd = false;
	public static bool m_bOpenAnnounceWnd = true;

	public GameObject m_StoreBtn;
	public UILabel m_HeroNameLabel;
	
	void Start () 
	{
		m_MailCounterObj.SetActive (false);

		UIEventListener.Get (m_DialogBtn.gameObject).onClick += OpenDialogBox;

		// Assigned with = rather than +=, so any earlier click handler on these buttons is
		// replaced; MainScreen.self must exist by the time Start runs.
		UIEventListener.Get (m_MailBtn.gameObject).onClick = MainScreen.self.OpenMailWnd;

		if (m_AtlasBtn != null) {
			UIEventListener.Get(m_AtlasBtn.gameObject).onClick = MainScreen.self.OpenVientianeBookWnd;
		}

	}
	
	void Init()
	{
		if( m_bInit == false )
		{
			m_bInit = true;
			
			m_MenuGrid.gameObject.SetActive(true);
			
			// 菜单按钮
			MainWndListObj.TYPE[] btnTypes =  new MainWndListObj.TYPE[0];
			
			// The button set depends on region group and level. For example, at level 4 outside
			// the group the list is MAINHERO, ITEM, QUEST, WORKSHOP, SETTING, EVENT. WORKSHOP is
			// added from level 3 and ADVENTURE from level 5, and the group gets EVENT first and
			// VIENTIANEBOOK in place of MAINHERO.
			if( GData.CheckCountry_CH() ||  GData.CheckCountry_TI()|| GData.CheckCountry_JP())
			{
				if( GData.PlayerParams.m_SelfData.nLevel < 3)
				{
					btnTypes = new MainWndListObj.TYPE[5]{ MainWndListObj.TYPE.EVENT, MainWndListObj.TYPE.ITEM,MainWndListObj.TYPE.QUEST,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.VIENTIANEBOOK};
				}
				else if( GData.PlayerParams.m_SelfData.nLevel < 5)
				{
					btnTypes = new MainWndListObj.TYPE[6]{ MainWndListObj.TYPE.EVENT, MainWndListObj.TYPE.ITEM, MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.WORKSHOP,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.VIENTIANEBOOK};
				}
				else
				{
					btnTypes = new MainWndListObj.TYPE[7]{ MainWndListObj.TYPE.EVENT, MainWndListObj.TYPE.ITEM, MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.WORKSHOP, MainWndListObj.TYPE.ADVENTURE,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.VIENTIANEBOOK};
				}
			}
			else
			{
				if( GData.PlayerParams.m_SelfData.nLevel < 3)
				{
					btnTypes = new MainWndListObj.TYPE[5]{ MainWndListObj.TYPE.MAINHERO,MainWndListObj.TYPE.ITEM,MainWndListObj.TYPE.QUEST,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.EVENT};
				}
				else if( GData.PlayerParams.m_SelfData.nLevel < 5)
				{
					btnTypes = new MainWndListObj.TYPE[6]{MainWndListObj.TYPE.MAINHERO,MainWndListObj.TYPE.ITEM, MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.WORKSHOP,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.EVENT};
				}
				else
				{
					btnTypes = new MainWndListObj.TYPE[7]{MainWndListObj.TYPE.MAINHERO,MainWndListObj.TYPE.ITEM,  MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.WORKSHOP, MainWndListObj.TYPE.ADVENTURE,MainWndListObj.TYPE.SETTING, MainWndListObj.TYPE.EVENT};
				}
			}


			
			for( int i = 0; i < btnTypes.Length; ++i )
			{
				// Each button is a fresh instance of the prototype loaded from the GUI resource
				// folder and parented under the grid.
				MainWndListObj pBtn = GData.dataLoadManager.LoadObject("BtnPrototype","RESGUI/MainWnd/").GetComponent<MainWndListObj>();
				pBtn.transform.parent = m_MenuGrid.transform;
				pBtn.transform.localPosition = Vector3.zero;
				// The back reference is set before Init so OnClick on the button reaches
				// OnPressBtn here.
				pBtn.m_MainWnd = this;
				// A zero-padded index such as "03" keeps name order equal to array order for the
				// grid.
				pBtn.name = string.Format("{0:00}",i);
				pBtn.gameObject.SetActive(true);
				pBtn.Init(btnTypes[i]);
				m_MenuBtns.Add(pBtn);
			}
			
			m_MenuGrid.SetStartValue(true);
		}
		
		// Runs on every call, not only the first, so the layout is refreshed each time the screen
		// is shown.
		m_MenuGrid.Reposition();
		
		if( GData.PlayerParams.m_HeroDatas.Count != 0 )
		{
			SetMainHeroPic();
		}
		
		// The workshop badge shows unspent tech points (total minus used, cast to int). The item
		// badge shows -1 when the bag is full, -2 when an item can be used, and 0 otherwise; full
		// takes precedence.
		CountObj.ShowCountObj( CountObj.CountType.MAINWND_ADVENTURE ,GData.PlayerParams.GetAdvantureFinishCount());
		CountObj.ShowCountObj( CountObj.CountType.MAINWND_WORKSHOP ,(int)(GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint()));
		CountObj.ShowCountObj( CountObj.CountType.MAINWND_ITEM , GData.PlayerParams.IsItemFull() ? -1 : (GData.PlayerParams.CanUseItem() ? -2 : 0) );
	}
	
	public void SetMainHeroPic()
	{
		// Takes the first hero flagged as main. If there is none, it returns early and leaves
		// m_PHero as it was.
		DB_HERO_DATA pData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r=>r.IsMainHero());
		
		if( pData == null )
		{
			return;
		}
		else
		{
			m_PHero = new ProtoHero(pData);
			if( m_PHero.XmlData != null && m_PHero.GroupData != null)
			{
				// The face image loads through a callback, and positioning happens in
				// SetMainHeroPicEx once the load completes. The path is built from the hero's
				// picture id.
				m_HeroPic.LoadAndSetIconEx("large", "face", "ResDATA/MERC/"+m_PHero.XmlData.uPicid+"/", new WWWResLoader.LoadResBack(SetMainHeroPicEx));
			}
		}
	}
	
	
	private void SetMainHeroPicEx (object obj){
		// The fields are re-checked because this runs later as the load callback.
		if( m_HeroPic != null && m_PHero!= null && m_PHero.XmlData != null ){
			if( GData.CheckCountry_CH() ||  GData.CheckCountry_TI()|| GData.CheckCountry_JP()){
				// Only this region group shows the name label, with each space turned into a line
				// break.
				m_HeroNameLabel.text = m_PHero.XmlData.pName.Replace(" ", "\n");
				m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
				// The position is a base offset plus the group's centre. With a centre of (20,30)
				// this gives (130,-552). The other branch uses a base 100 units higher at -482.
				m_HeroPic.transform.localPosition = new Vector3(110f,-582f,0) + new Vector3(m_PHero.GroupData.nCenterX,m_PHero.GroupData.nCenterY,0);
				HeroDetailWnd.SetFaceEffect(m_PHero.XmlData, m_HeroPic.transform.parent, new Vector3(110f,-82f,0));
			}
			else{
				m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
				m_HeroPic.transform.localPosition = new Vector3(110f,-482f,0) + new Vector3(m_PHero.GroupData.nCenterX,m_PHero.GroupData.nCenterY,0);
				HeroDetailWnd.SetFaceEffect(m_PHero.XmlData, m_HeroPic.transform.parent, new Vector3(110f,-82f,0));
			}
			
			// Only the awakened HARD variant gets a 3-pixel outline; NORMAL and DEITY leave the
			// sprite unchanged.
			if( (byte)HERO_DATA.CHG_RANK.AWAKENING == m_PHero.XmlData.cRank ){
				switch( m_PHero.XmlData.cRankType ){
				case (byte)TRANSFORM_RANK_VARIA.NORMAL: 
					break;
				case (byte)TRANSFORM_RANK_VARIA.DEITY:
					break;
				case (byte)TRANSFORM_RANK_VARIA.HARD:
					m_HeroPic.effectStyle = UISprite.Effect.Outline;
					m_HeroPic.effectDistance = new Vector2(3f,3f);
					break;
				}
			}
		}
	}
	
	public void OpenDialogBox( GameObject go)
	{
		MainScreen.self.OpenTalkWnd( m_PHero.XmlData.id );
	}
	public void OpenQuestWnd( object[] objs)
	{
		MainScreen.self.OpenQuestListWnd();
		// The back-key link is registered after opening, so back returns from the quest list to
		// the main screen.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.QUEST_LIST_WND);
	}
	
	public void OpenEventWnd( object[] objs)
	{
		MainScreen.self.OpenEventWnd();
	}
	
	public void OpenDailyGiftWnd(object[] objs)
	{
		MainScreen.self.OpenDailyGiftWnd();
	}
	
	public void OpenAnnounceWnd(object[] objs){
		MainScreen.self.OpenAnnounceWnd(null);
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.ANNOUNCE_WND);
	}
	
	/// <summary>
	/// QUEST, EVENT, DAILY_GIFT and ANNOUNCE slide every button 300 units left and open their
	/// window in the ShowMenu callback. The other handled types open at once, passing this object.
	/// NEWS has no case and does nothing.
	/// </summary>
	public void OnPressBtn(MainWndListObj.TYPE type)
	{
		switch(type)
		{
		case MainWndListObj.TYPE.QUEST:
			MainScreen.self.ShowMenu(this.gameObject, System.Array.ConvertAll( m_MenuBtns.ToArray(),p=>p.transform), Enumerable.Repeat<Vector3>(new Vector3(-300,0,0),m_MenuBtns.Count).ToArray(),false,false,OpenQuestWnd);
			break;
		case MainWndListObj.TYPE.EVENT:
			MainScreen.self.ShowMenu(this.gameObject, System.Array.ConvertAll( m_MenuBtns.ToArray(),p=>p.transform), Enumerable.Repeat<Vector3>(new Vector3(-300,0,0),m_MenuBtns.Count).ToArray(),false,false,OpenEventWnd);
			break;
		case MainWndListObj.TYPE.DAILY_GIFT:
			MainScreen.self.ShowMenu(this.gameObject, System.Array.ConvertAll( m_MenuBtns.ToArray(),p=>p.transform), Enumerable.Repeat<Vector3>(new Vector3(-300,0,0),m_MenuBtns.Count).ToArray(),false,false,OpenDailyGiftWnd);
			break;
		case MainWndListObj.TYPE.MAINHERO:
			BtnMenuWnd.GetGuildData(this.gameObject);
			break;
		case MainWndListObj.TYPE.ITEM:
			MainScreen.self.OpenItemMenuWnd(this.gameObject);
			break;
		case MainWndListObj.TYPE.WORKSHOP:
			MainScreen.self.OpenWorkShopWnd(this.gameObject);
			break;
		case MainWndListObj.TYPE.ADVENTURE:
			MainScreen.self.OpenAdvantureWnd(this.gameObject);
			break;
		case MainWndListObj.TYPE.SETTING:
			MainScreen.self.OpenSettingList(this.gameObject);
			break;
		case MainWndListObj.TYPE.ANNOUNCE:
			MainScreen.self.ShowMenu(this.gameObject, System.Array.ConvertAll( m_MenuBtns.ToArray(),p=>p.transform), Enumerable.Repeat<Vector3>(new Vector3(-300,0,0),m_MenuBtns.Count).ToArray(),false,false,OpenAnnounceWnd);
			break;
		case MainWndListObj.TYPE.VIENTIANEBOOK:
			MainScreen.self.OpenVientianeBookWnd(this.gameObject);
			break;
		}
	}
	
	public void ObjShow()
	{
		if(m_bShow)
		{
			ObjShow(false);
		}
		else
		{
			ObjShow(true);
		}
	}
	// 新手引导的时候也会执行
	// 决定是否显示游戏主画面 [添加]主角的品阶效果
	public void ObjShow(bool bShow)
	{
		m_bShow = bShow;
		if(m_bShow)
		{
			// The background follows the main hero's awakening variant. A non-awakened hero gets
			// the default title and background.
			ProtoHero pHero = new ProtoHero(GData.PlayerParams.GetMainHero());
			if( (byte)HERO_DATA.CHG_RANK.AWAKENING == pHero.XmlData.cRank ){
				switch(pHero.XmlData.cRankType){
				case (byte)TRANSFORM_RANK_VARIA.NORMAL:
					
					MainScreen.self.ChangeTitleAndBg(501,"mainscreen_title","mainscreen_bg","ui01");
					break;
				case (byte)TRANSFORM_RANK_VARIA.DEITY:
					MainScreen.self.ChangeTitleAndBg(501,"mainscreen_title","Deified_BG","ui16");
					break;
				case (byte)TRANSFORM_RANK_VARIA.HARD:
					MainScreen.self.ChangeTitleAndBg(501,"mainscreen_title","Enchanted_BG","ui16");
					break;
				}	
			}
			else{
				MainScreen.self.ChangeTitleAndBg(501,"mainscreen_title","mainscreen_bg","ui01");
			}
			
			GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM");
			
			// If a guided step or popup takes over, the object is not activated and Init, the
			// greeting and the menu animation are skipped.
			if( IsShowNewHand() )
				return;
			
			if(!gameObject.activeSelf)
			{
				gameObject.SetActive( true );
			}
			
			// 主画面画像的载入
			Init();
			
			// 主画面画像的配音
			if( !m_bGreetingVoice )
			{
				// The flag is set before the null check, so the greeting is attempted only once
				// even if the hero data is missing.
				m_bGreetingVoice = true; 
				if( null != pHero.XmlData )
				{
					GData.soundManager.PlayVoice( "Tg02", pHero.XmlData.uPicid.ToString());
				}
			}
			
			// 检查etc级别的new hand是否完成
			MainScreen.self.CheckLvUpNewHand();
			// 菜单按钮的展开
			MainScreen.self.ShowMenu(this.gameObject, System.Array.ConvertAll( m_MenuBtns.ToArray(),p=>p.transform), Enumerable.Repeat<Vector3>(new Vector3(150,0,0),m_MenuBtns.Count).ToArray(),true,false);
			
			// The stored read time is sent as a number. An empty pref sends 0; otherwise the
			// string is parsed with Convert.ToInt64.
			NetworkTask.PostPacket(new C2M_GetCountByBtnMenuWnd(){lIsReadTime = PlayerPrefs.GetString("GuildIsReadTime") != string.Empty ? Convert.ToInt64(PlayerPrefs.GetString("GuildIsReadTime")) : 0});
			
		}
		else
		{
			if(gameObject.activeSelf)
			{
				gameObject.SetActive( false );
			}
		}
	}
	
	public bool IsShowNewHand()
	{
		// The checks run in priority order and the first incomplete flag wins, so at most one step
		// is started per call. Each branch returns true so ObjShow stops.
		if(GData.PlayerParams.m_SelfData.pName == string.Empty && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_CREATE_ROLE))
		{
			MainScreen.self.CloseWnd(false,false);
			NewHandWnd.ShowNewHand(1,MainScreen.self.OpenCreateRoleWnd);
			return true;
		}
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_CREATE_ROLE))
		{
			MainScreen.self.CloseWnd(false,false);
			NewHandWnd.ShowNewHand(2,MainScreen.self.OpenTeamEditWnd);
			return true;
		}
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_PARTY_TITLE))
		{
			C2M_SaveParty savePary = new C2M_SaveParty();
			DB_PARTY party = GData.PlayerParams.GetPartyByNum(0);
			// Saves party 0 with the first slot zeroed and the other five hero ids kept, then
			// sends the player to team editing.
			savePary.HeroUniqIDs = new long[]{0,party.lMain2,party.lMain3,party.lMain4,party.lSub1,party.lSub2};
			savePary.cPartyNum = 0;
			NetworkTask.PostPacket(savePary);
			
			MainScreen.self.CloseWnd(false,false);
			MainScreen.self.OpenTeamEditWnd();
			return true;
		}
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.OPEN_AREA))
		{
			MapWnd2.m_NowPage = 1;
			// The map window is pointed at page 1 and the first elite map point before it opens
			// and advances to the next area.
			MapWnd2.m_MapPointData = _MAPPOINTDATA_.GetDataList().ToList().Find(x=>x.cMapType == _MAPPOINTDATA_.MAP_TYPE.ELITE);
			MainScreen.self.OpenMapWndInner(false);
			MapWnd2.m_Self.ToNextArea();
			return true;
		}
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.MSGER))
		{
			Init();
			NewHandWnd.ShowNewHand(6,MainScreen.self.OpenMainWnd);
			return true;
		}
		// 创建游戏第36步。
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.GAU) && GData.GetCountry() != GameMainObject.Country.CHL)
		{
			Init();
			NewHandWnd.ShowNewHand(36,MainScreen.self.OpenMainWnd);
			return true;
		}
		// 中国版引导步骤 步骤37
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CHINA))
		{
			Init();
			NewHandWnd.ShowNewHand(37,null);
			return true;
		}
		// 创建游戏第38步。
		else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.QUALIFIER) && GData.PlayerParams.m_SelfData.nLevel >= 5)
		{
			Init();
			NewHandWnd.ShowNewHand(38,MainScreen.self.OpenMainWnd);
			return true;
		}
		else if( m_bShowWeeklyGiftWnd && NewHandWnd.m_Self == null)
		{
			// 强行打开视口
			MainScreen.self.OpenUnityWebView();
			m_bShowWeeklyGiftWnd = false;
			MainScreen.self.CloseWnd(false,false);
			MainScreen.self.OpenWeeklyGiftWnd();
			if( m_bShowDailyGiftWnd && NewHandWnd.m_Self == null)
			{
				m_bShowDailyGiftWnd = false;
				
				// 如果 【公告栏】也需要打开
				if( m_bOpenAnnounceWnd && NewHandWnd.m_Self == null)
				{
					m_bOpenAnnounceWnd = false;
					// 添加后退关键字
					MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.ANNOUNCE_WND);
					MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND,BackKeys.BackBtnType.DAILY_GIFT_WND);
				}
				else
				{
					MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.DAILY_GIFT_WND);
				}
				
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DAILY_GIFT_WND,BackKeys.BackBtnType.WEEKLY_GIFT_WND);
			}
			else if (m_bOpenAnnounceWnd && NewHandWnd.m_Self == null)
			{
				m_bOpenAnnounceWnd = false;
				// 添加后退关键字
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.ANNOUNCE_WND);
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND,BackKeys.BackBtnType.WEEKLY_GIFT_WND);
			}
			else
			{
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.WEEKLY_GIFT_WND);
			}
			
			// Checks the first main menu toggle after the gift window opens.
			MainScreen.self.m_MainMenu[0].isChecked = true;
			return true;
		}
		else if( m_bShowDailyGiftWnd && NewHandWnd.m_Self == null)
		{
			// 强行打开视口
			MainScreen.self.OpenUnityWebView();
			m_bShowDailyGiftWnd = false;
			
			// 每日礼包
			MainScreen.self.CloseWnd(false,false);
			MainScreen.self.OpenDailyGiftWnd();
			
			
			// 如果 【公告栏】也需要打开
			if( m_bOpenAnnounceWnd && NewHandWnd.m_Self == null)
			{
				m_bOpenAnnounceWnd = false;
				// 添加后退关键字
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.ANNOUNCE_WND);
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND,BackKeys.BackBtnType.DAILY_GIFT_WND);
			}
			else
			{
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.DAILY_GIFT_WND);
			}
			
			MainScreen.self.m_MainMenu[0].isChecked = true;
			return true;
		}
		else if (m_bOpenAnnounceWnd && NewHandWnd.m_Self == null)
		{
			// 强行打开视口
			MainScreen.self.OpenUnityWebView();
			m_bOpenAnnounceWnd = false;
			MainScreen.self.OpenAnnounceWnd(true);
			// 添加后退关键字
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.ANNOUNCE_WND);
			return true;
		}
		// Nothing is pending, so ObjShow goes on to show the main screen.
		return false;
	}
	
	public void OpenStoreWnd()
	{
		// Opens only when the shop street is not already open, so its back-key link is added once
		// per open.
		if( MainScreen.self.m_ShopStreetWnd == null )
		{
			MainScreen.self.OpenShopStreetWnd(null);
		}
		else
		{
			return ;
		}
		
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.SHOP_STREET_WND);
	}

	public void OpenSignWnd()
	{
		MainScreen.self.OpenCharmShopWnd();
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.CHARM_SHOP_WND);
	}

	private void OnDestroy()
	{
		// Marks that resources need unloading once this screen is destroyed.
		GData.g_NeedUnload = true;
	}
}
