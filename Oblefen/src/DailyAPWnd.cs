/*
 * Shows ten daily AP rewards tied to quests 100001 through 100010 and lets the player claim the
 * ones that are ready. ObjShow toggles or sets visibility, fills the take labels once and then
 * refreshes every slot from the player's quest records. Clicking a slot either shows an alert or
 * calls GetAP. GetAP checks the current AP against its limit, posts a finish-quest packet and
 * marks the slot as claimed locally, without waiting for a server reply.
 */
using UnityEngine;

using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;


public class DailyAPObj : MonoBehaviour {
	public UISprite m_BtnB;
	public UISprite m_BtnLight;
	public UISprite m_Btn;
	public UILabel m_TakeLable;
	public UILabel m_ApLable;
	public bool m_bTake;

	/// <summary>
	/// Both the dark button and the highlight start hidden.
	/// </summary>
	void Awake(){
		m_BtnB.gameObject.SetActive (false);
		m_BtnLight.gameObject.SetActive (false);
	}
}

public class DailyAPWnd : GeneralWnd<DailyAPWnd> {
	
	private bool m_bInit = false;
	private bool m_bShow = false;
	public TakeBtnObj[] m_Items;
	
	// Use this for initialization
	void Start () {
		foreach (var item in m_Items) {
			UIEventListener.Get(item.gameObject).onClick += ClickItem;
		}		
	}
	
	void Init(){ 
		if (!m_bInit) {
			m_bInit = true;
			// Assumes m_Items holds at least ten entries, since both this loop and UpdateData
			// index 0 through 9 directly.
			for (int i = 0; i < 10; ++i) {
				m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7903);
			}
		}
	}

	public void UpdateData() {
		for (int i = 0; i < 10; ++i) {
			var qData = _GAMEDATA_<uint, _QUESTDATA_>.GetData ((uint)(100001 + i));
			if (qData != null) {	
				DB_QUEST_DATA questData;
				if (GData.PlayerParams.m_QuestData.TryGetValue (qData.id, out questData)) {
					// Step 0 and step 2 both darken the button. Only step 2 also sets the claimed
					// text and m_bGet, while step 1 shows the quest name on an active button.
					if(questData.cStep == 0){
						BtnShowBlack(i);
					}else if(questData.cStep == 1){
						m_Items[i].m_Lable.text = qData.pName.ToString();
						m_Items[i].m_bTake = false;
						m_Items[i].m_Lable.gameObject.SetActive(true);
						m_Items[i].m_Btn.gameObject.SetActive(true);
						m_Items[i].m_BtnB.gameObject.SetActive(false);
					}else if(questData.cStep == 2){
						m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7902);
						m_Items[i].m_bGet = true;
						BtnShowBlack(i);
					}				
				}
			}
		}
	}
	public void ObjShow() {
		if (m_bShow) {
			ObjShow(false);
		} else {
			ObjShow(true);		
		}
	}

	public void ObjShow(bool bShow) {
		m_bShow = bShow;
		if (m_bShow) {			
			MainScreen.self.ChangeTitleAndBg (7901, "mainscreen_title", "mainscreen_bg", "ui01");
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);			
			}
			Init ();
			UpdateData ();
		} else {
			if(gameObject.activeSelf){
				gameObject.SetActive(false);			
			}
		}
	}

	void ClickItem(GameObject obj) {
		ClickItem (System.Array.IndexOf (m_Items, obj.GetComponent<TakeBtnObj>()));
	}

	void ClickItem(int i) {
		// m_bTake is set for every darkened slot. Without m_bGet the slot is not ready yet, and
		// with m_bGet it was already claimed. Both cases only show an alert.
		if (m_Items [i].m_bTake && !m_Items[i].m_bGet) {
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(7907), null, false);
		} else if (m_Items [i].m_bTake && m_Items [i].m_bGet) {
			AlertWnd.Create (GData.m_MainPanel.transform, new Vector3 (0, 0, -1500), _STRINGDATA_.GetString (7902), null, false);
		} else {
			GetAP(i);
		}
	}

	void BtnShowBlack(int i) {
		m_Items[i].m_Lable.gameObject.SetActive(false);
		m_Items[i].m_Btn.gameObject.SetActive(false);
		m_Items[i].m_BtnB.gameObject.SetActive(true);
		m_Items[i].m_bTake = true;
	}

	void GetAP(int i) {
		var questId = (uint)(100001 + i);
		DB_QUEST_DATA questData;
		long nTimeTicks = GData.PlayerParams.GetServerTimeTicks ();
		int nApLimit = GData.PlayerParams.GetApLimit ();
		// When current AP computed at server time is already at or above the limit, the claim is
		// refused with an alert and nothing is sent.
		if (GData.PlayerParams.GetAP (nTimeTicks, nApLimit) >= nApLimit) {
			AlertWnd.Create (GData.m_MainPanel.transform, new Vector3 (0, 0, -1500), _STRINGDATA_.GetString (1222), null, false);
		} else {
			if (GData.PlayerParams.m_QuestData.TryGetValue (questId, out questData)) {
				if (questData.cStep == 1) {
					var packet = new C2M_FinishQuest ();
					packet.uQuestIDs = new uint[]{100001 + (uint)i};
					NetworkTask.PostPacket (packet);
					// The slot is shown as claimed right after posting, so a second click hits the
					// already-claimed alert instead of sending again.
					m_Items [i].m_TakeLable.text = _STRINGDATA_.GetString (7902);
					m_Items [i].m_bGet = true;
					BtnShowBlack (i);
				}
			}	
		}		
	}
}
