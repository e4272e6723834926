/*
 * Drives an activity panel with two rows of quest-backed controls: mission entries for quests
 * 80001 upward and reward buttons for quests 80011 upward. ObjShow(true) sets the screen title,
 * activates the object, fills mission names once through Init and then refreshes everything
 * through UpdateData. UpdateData reads static quest definitions and the player's quest records to
 * set counters, a progress bar, pulsing reward labels and region-specific button art. Clicks reach
 * GetReward or OpenMission through handlers wired in Start. These map the clicked sprite back to
 * its array index, which fixes the quest ID, and then either post a finish-quest packet or jump to
 * another screen.
 */
using UnityEngine;
using System.Linq;

using TELRELIN;

using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

using TELRELIN.GameData;

public class ActivityWnd : GeneralWnd<ActivityWnd> {

	public UISprite[] m_MissionIcon;
	public UISprite[] m_BtnIcon;
	public UISprite[] m_GiftPic;
	public UISprite m_Slider;
	public UILabel[] m_MissonText;
	public UILabel[] m_MissonCount;
	public UILabel[] m_BtnText;

	private bool m_bInit = false;
	private bool m_bShow = false;

	// Use this for initialization
	void Start () {

		// Each reward sprite needs a collider before NGUI can deliver clicks to it.
		foreach (var item in m_BtnIcon) {
			NGUITools.AddWidgetCollider(item.gameObject);
		}
		foreach (var item in m_BtnIcon) {
			UIEventListener.Get(item.gameObject).onClick += GetReward;
		}
		foreach (var item in m_MissionIcon) {			
			UIEventListener.Get(item.gameObject).onClick += OpenMission;
		}
	}

	/// <summary>
	/// Mission names come from static data and do not change, so the m_bInit flag limits this fill
	/// to the first show.
	/// </summary>
	void Init(){ 
		if (!m_bInit) {
			m_bInit = true;	
			for (int i = 0; i < m_MissonText.Length; ++i) {
				var qData = _GAMEDATA_<uint, _QUESTDATA_>.GetData ((uint)(80001 + i));
				if (qData != null) {
					m_MissonText [i].text = qData.pName;
				}
			}
		}
	}

	public void ObjShow(bool bShow) {
		m_bShow = bShow;
		if (m_bShow) {			
			MainScreen.self.ChangeTitleAndBg (7644, "mainscreen_title", "mainscreen_bg", "ui01");
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);			
			}
			// The game-data update check runs before Init and UpdateData, so they read whatever
			// data that check produces.
			MainScreen.self.checkUpdateGDData();

			Init ();

			UpdateData ();
		} else {
			if(gameObject.activeSelf){
				gameObject.SetActive(false);			
			}
		}
	}

	/// <summary>
	/// The mission row and the reward row are separate passes. Mission slot i reads quest 80001+i
	/// and reward slot i reads quest 80011+i, and a missing definition leaves that slot's text
	/// unchanged.
	/// </summary>
	public void UpdateData() {
		int nProgress = 0;
		int nValue = 0;
		for (int i = 0; i < m_MissonText.Length; ++i) {
			var qData = _GAMEDATA_<uint, _QUESTDATA_>.GetData ((uint)(80001 + i));
			if (qData != null) {				
				DB_QUEST_DATA questData;
				if (GData.PlayerParams.m_QuestData.TryGetValue (qData.id, out questData)) {
					// At step 1 the label shows a fixed string, and the quest's pComment, if it
					// parses as an integer, adds to the bar total. Any other step shows the
					// player's finish count against the required count.
					if(questData.cStep == 1){
						m_MissonCount [i].text = _STRINGDATA_.GetString(7641);
						if(int.TryParse(qData.pComment, out nValue)){
							nProgress += nValue;
						}
					}else{
						m_MissonCount [i].text = string.Format(_STRINGDATA_.GetString (7642), questData.uFinCnt1.ToString(), qData.uFinCnt1.ToString());					
					}
				} else {
					// With no player record, the counter shows zero against the required count.
					m_MissonCount [i].text = string.Format(_STRINGDATA_.GetString(7642), 0.ToString() , qData.uFinCnt1.ToString());					
				}
			}
		}

		// The bar's width has a 33-unit floor plus 591 units spread over 100 progress points. For
		// example, 50 points gives 591*50/100+33 = 328.5, and 100 points gives 624.
		m_Slider.transform.localScale = new Vector3(591f * nProgress / 100f + 33f, 27f, 1f);

		for (int i = 0; i < m_BtnIcon.Length; ++i) {
			// The button stays unavailable, and gets the "_B" sprite variant, unless the player's
			// quest is at step 1 or 2.
			bool bUnavailable = true;
			var qData = _GAMEDATA_<uint, _QUESTDATA_>.GetData ((uint)(80011 + i));
			if (qData != null) {
				m_BtnText [i].text = qData.pName;
			}
			DB_QUEST_DATA questData;
			if (GData.PlayerParams.m_QuestData.TryGetValue (80011 + (uint)i, out questData)) {
				if(questData.cStep == 2){
					m_BtnText[i].text = _STRINGDATA_.GetString(7643);
					// At step 2 any pulse tween is removed, and the label scale is first reset to
					// the tween's start value so it does not freeze mid-pulse.
					var pulseTween = m_BtnText[i].gameObject.GetComponent<TweenScale>();				
					if(pulseTween != null){	
						m_BtnText[i].transform.localScale = pulseTween.from;
						Destroy(pulseTween);
					}
					bUnavailable = false;
				}else if(questData.cStep == 1){
					var pulseTween = m_BtnText[i].gameObject.GetComponent<TweenScale>();				
					// The tween is added only if absent, so repeated refreshes do not stack tweens
					// or keep growing the 1.1x target.
					if(pulseTween == null){	
						pulseTween = m_BtnText[i].gameObject.AddComponent<TweenScale>();
						pulseTween.duration = 0.5f;
						pulseTween.from = m_BtnText[i].transform.localScale;
						pulseTween.to = m_BtnText[i].transform.localScale * 1.1f;
						pulseTween.style = UITweener.Style.PingPong;
					}
					bUnavailable = false;
				}				
			}

			// CH and TI use the same reel art for every slot. TW and JP choose art by slot, and
			// slots past 3 get no art there.
			if(GData.CheckCountry_CH() || GData.CheckCountry_TI())
			{
				m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnReel" + (bUnavailable ? "_B" : ""), "ui07", true);
				m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftReel", "ui07", true);
				m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 4, m_GiftPic[i].gameObject.transform.localPosition.z);
			}else if(GData.CheckCountry_TW())
			{				
				switch(i)
				{
					case 0:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnMoney" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftMoney", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, -1, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
					case 1:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnLottery" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftLottery", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 4, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
					case 2:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnAP" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftAP", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, -1, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
					case 3:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnPoint" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftPoint", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 0, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
				}			
			}else if(GData.CheckCountry_JP()){			
				switch(i)
				{
					case 0:
					case 1:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnReel" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftReel", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 4, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
					case 2:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnLottery" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftLottery", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 4, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
					case 3:
						m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnPoint" + (bUnavailable ? "_B" : ""), "ui07", true);
						m_GiftPic[i].LoadAndSetIconExbyAtlas("ActGiftPoint", "ui07", true);
						m_GiftPic[i].gameObject.transform.localPosition = new Vector3(m_GiftPic[i].gameObject.transform.localPosition.x, 0, m_GiftPic[i].gameObject.transform.localPosition.z);
						break;
				}			
			}
		}	
	}

	/// <summary>
	/// Returns -1 when the object has no T component or that component is not in the array.
	/// </summary>
	int GetObjIndex<T>(GameObject obj, T[] targetObj) where T: Component {
		return System.Array.IndexOf(targetObj, obj.GetComponent<T>());
	}

	void GetReward(GameObject obj){
		GetReward (GetObjIndex(obj, m_BtnIcon));
	}

	/// <summary>
	/// Does nothing while CanClickBtn reports false. The finish request is posted only for a quest
	/// at step 1, and the display is not changed here.
	/// </summary>
	void GetReward(int i) {
		if (!GData.PlayerParams.CanClickBtn ()) {
			return;
		}
		var questId = (uint)(80011 + i);
		DB_QUEST_DATA questData;
		if (GData.PlayerParams.m_QuestData.TryGetValue (questId, out questData)) {
			if(questData.cStep == 1){
				var packet = new C2M_FinishQuest();
				packet.uQuestIDs = new uint[] { 80011 + (uint)i };
				NetworkTask.PostPacket(packet);
			}
		}	
	}
	void OpenWnd(int i) {
		if (!GData.PlayerParams.CanClickBtn ()) {
			return;
		}
		var questId = (uint)(80011 + i);
		DB_QUEST_DATA questData;
		if (GData.PlayerParams.m_QuestData.TryGetValue (questId, out questData)) {
			if(questData.cStep == 1){
				var packet = new C2M_FinishQuest();
				packet.uQuestIDs = new uint[] { 80011 + (uint)i };
				NetworkTask.PostPacket(packet);
			}
		}
	}

	void OpenMission(GameObject obj){
		OpenMissionWnd (GetObjIndex (obj, m_MissionIcon));
	}

	/// <summary>
	/// TryGetValue leaves questData null when the player has no record, so the null check covers
	/// that case. Only step-0 quests navigate, and index 0 or any index past 9 does nothing.
	/// </summary>
	void OpenMissionWnd(int nIndex){
		DB_QUEST_DATA questData;
		GData.PlayerParams.m_QuestData.TryGetValue ((uint)(80001 + nIndex), out questData);
		if (questData != null && questData.cStep == 0) {
			switch(nIndex){
				case 1:
					OpenMeltingPotWnd(false, true);
					break;
				case 2:
					OpenFriendListWnd();
					break;
				case 3:
					OpenAdvantureWnd();
					break;
				case 4:
					OpenMainQuestMapWnd();
					break;
				case 5:
					OpenSPEventMapWnd();
					break;
				case 6:
					OpenHeroWnd();
					break;
				case 7:
					OpenGuildWnd();
					break;
				case 8:
					OpenRecoverApWnd();
					break;
				case 9:
					OpenDrawCardWnd();
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// The parent is hidden and a back-key pair is registered, linking this event screen to the
	/// melting pot, before the new window opens.
	/// </summary>
	void OpenMeltingPotWnd(bool bCloseWnd, bool bActiveDrawCardBtn = true){
		this.transform.parent.gameObject.SetActive (false);
		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.EVENT_WMD, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
		MainScreen.self.OpenMeltingPotWnd (bCloseWnd, bActiveDrawCardBtn);

	}

	void OpenFriendListWnd(){
		MainScreen.self.OpenFindFriendWnd (FriendWnd.WndType.FRIEND_MENU);

		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.EVENT_WMD, BackKeys.BackBtnType.FRIEND_WND);
	}

	void OpenMainQuestMapWnd(){
		MainScreen.self.OpenMapWnd (null);
	}

	void OpenSPEventMapWnd(){
		// MapWnd2 is configured through static fields before OpenMapWndInner, so that window opens
		// on the first special-quest map point at page 1. ToNextArea then runs on the instance
		// that call sets up.
		MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList ().ToList<_MAPPOINTDATA_> ().Find (x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.SPECIAL_QUEST);
		MapWnd2.m_NowPage = 1;
		MainScreen.self.OpenMapWndInner(false);
		MapWnd2.m_Self.ToNextArea ();
	}

	void OpenAdvantureWnd(){
		MainScreen.self.OpenAdvantureWnd(null);
	}

	void OpenHeroWnd(){
		MainScreen.self.OpenHeroWnd ();
	}

	void OpenGuildWnd(){
		MainScreen.self.OpenEnterGuildWnd ();
	}

	void OpenRecoverApWnd(){
		// The recovery window opens under this panel's parent at z -1500, and its tween plays
		// before the back key is registered.
		MainScreen.self.OpenRecoverApWnd (transform.parent.gameObject, new Vector3 (0, 0, -1500));
		MainScreen.self.m_RecoverApWnd.m_Tween.Play (true);
		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.EVENT_WMD, BackKeys.BackBtnType.RECOVER_AP_WND);	
	}

	void OpenDrawCardWnd(){
		this.transform.parent.gameObject.SetActive (false);
		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.EVENT_WMD, BackKeys.BackBtnType.DRAW_CARD_WND);
		MainScreen.self.OpenDrawCardWnd (true);
	}

}
