/*
 * Builds and drives one hero portrait ball in NGUI lists. The static Create methods load a prefab,
 * parent it and fill it from a DB_HERO_DATA record, either given directly or looked up by unique
 * ID in the player's hero dictionary. UpdateData then sets the face, level, rank sprites,
 * attribute mask and rank effects, and applies a HeroSelectWnd.FilterResult through m_State. That
 * state picks either a selectable full-opacity look or a dimmed look with a reason label. Press
 * and drag events feed a coroutine that turns a 0.3 second hold into the hero detail window and a
 * short undragged press into a call to m_ClickEvt.
 */
using UnityEngine;
using System.Collections;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroBall : MonoBehaviour
{
	public UIImageButton	m_HeroBallBtn;
	public UISprite			m_Rank;
	public UISprite			m_Rank2;
	public UISprite			m_Face;
	public UISprite			m_Background1;
		
	public GameObject m_RankEffect1;
	public GameObject m_RankEffect2;
	public GameObject m_RankEffect3;
	
	public UISprite			m_Mask;
	
	public UILabel			m_HeroLv;
	public UILabel			m_StateLabel;
	public UILabel			m_HeroStatus;

	public DB_HERO_DATA		m_HeroDBData;
	
	protected _HERODATA_	m_heroData;
	/// <summary>
	/// Lazily resolves the static hero table entry by m_HeroDBData.uXID on first read, so reading
	/// it with neither a cached value nor a record set would dereference null; the UpdateData
	/// methods assign it explicitly instead.
	/// </summary>
	public _HERODATA_ m_HeroData
	{
		get 
		{
			if(m_heroData != null)
				return m_heroData;
			
			return m_heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
		}
		set 
		{
			m_heroData = value;
		}
	}
	
	/// <summary>
	/// Backing field read directly by UpdateData after the setter has run.
	/// </summary>
	protected HeroSelectWnd.FilterResult	m_state = HeroSelectWnd.FilterResult.NONE;
	public HeroSelectWnd.FilterResult m_State
	{
		get {  return m_state;	}
		// Every assignment rebuilds the button sprites, opacity and state label. GetBallBaseName
		// is used here, so m_heroData should already hold the hero's table entry if the rank-type
		// suffix is wanted.
		set
		{
			m_state = value;
			
			// These states count as selectable: full opacity, and a pressed sprite that uses the
			// lit variant so a press is visible. Only these states let OnPressEvtCo forward a
			// click.
			if(m_state == HeroSelectWnd.FilterResult.NONE ||
			   m_state == HeroSelectWnd.FilterResult.DEFAULT ||
			   m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
			   m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_EDIT_TEAM || 
			   m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PVPTEAM ||
			   m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_PVPTEAM ||
			   m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
			   m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_GUILDTEAM ||
			   m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PCTEAM ||
			   m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_PCTEAM)
			{
				// Hidden first, so NONE and DEFAULT end up with no label unless UpdateData later
				// adds one.
				m_StateLabel.gameObject.SetActive(false);
				
				m_HeroBallBtn.normalSprite = GetBallBaseName(false);
				m_HeroBallBtn.hoverSprite = GetBallBaseName(false);
				m_HeroBallBtn.pressedSprite = GetBallBaseName(true);
				
				m_Background1.spriteName = GetBallBaseName(false);
				
				m_HeroBallBtn.target.alpha = 1f;
				m_Face.alpha = 1f;
				m_Rank.alpha = 1f;
				m_Rank2.alpha = 1f;
				m_HeroLv.alpha = 1f;
				
				// Only the SELECTED_* states and DEFAULT switch the ball to its lit sprite; the
				// IN_TEAM_* states keep the unlit sprite and show a text label only.
				if( m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_EDIT_TEAM)
				{
					ChangeSelectType(true);
					
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1172 );
					m_StateLabel.color = Color.red;
				}
				else if(m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_EDIT_TEAM)
				{
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1148 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_PVPTEAM)
				{
					ChangeSelectType(true);
					
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1172 );
					m_StateLabel.color = Color.red;
				}
				else if(m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PVPTEAM)
				{
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1188 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_PCTEAM)
				{
					ChangeSelectType(true);
					
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1172 );
					m_StateLabel.color = Color.red;
				}
				else if(m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PCTEAM)
				{
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1188 );
				}
				
				else if(m_state == HeroSelectWnd.FilterResult.SELECTED_FOR_GUILDTEAM)
				{
					ChangeSelectType(true);
					
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1172 );
					m_StateLabel.color = Color.red;
				}
				else if(m_state == HeroSelectWnd.FilterResult.IN_TEAM_FOR_GUILDTEAM)
				{
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1148 );
				}
				
				else if(m_state == HeroSelectWnd.FilterResult.DEFAULT)
				{
					ChangeSelectType(true);
				}
			}
			else
			{
				// Remaining states are blocked. The pressed sprite equals the normal sprite so a
				// press gives no feedback, and all parts are drawn at half opacity.
				m_StateLabel.gameObject.SetActive(true);
				
				m_HeroBallBtn.normalSprite = GetBallBaseName(false);
				m_HeroBallBtn.hoverSprite = GetBallBaseName(false);
				m_HeroBallBtn.pressedSprite = GetBallBaseName(false);
				
				m_HeroBallBtn.target.alpha = 0.5f;
				m_Face.alpha = 0.5f;
				m_Rank.alpha = 0.5f;
				m_Rank2.alpha = 0.5f;
				m_HeroLv.alpha = 0.5f;
				
				if(m_state == HeroSelectWnd.FilterResult.ADVANTURE)
				{
					m_StateLabel.text = _STRINGDATA_.GetString( 1147 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.IN_TEAM)
				{
					m_StateLabel.text = _STRINGDATA_.GetString( 1148 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.BINDING)
				{
					m_StateLabel.text = _STRINGDATA_.GetString( 1149 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.COST_NOT_ENOUGH)
				{
					m_StateLabel.text = _STRINGDATA_.GetString( 1150 );
				}
				else if(m_state == HeroSelectWnd.FilterResult.ADVANTURE_STANDYBY)
				{
					m_StateLabel.text = _STRINGDATA_.GetString( 1151 );
				}
				else
				{
					// Any blocked state not listed here gets an empty label rather than a stale
					// one.
					m_StateLabel.text = string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// A click handler assigned before Start keeps priority. Otherwise the default of opening the
	/// detail window is installed only while the draw-card window exists.
	/// </summary>
	void Start()
	{
		UIEventListener.Get(m_HeroBallBtn.gameObject).onPress += OnPressEvt;
		UIEventListener.Get(m_HeroBallBtn.gameObject).onDrag += OnDragEvt;
		
		if(MainScreen.self.m_DrawCardWnd != null && m_ClickEvt == null)
		{
			m_ClickEvt = OpenHeroDetailWnd;
		}
	}
	
	/// <summary>
	/// Builds the ball sprite name from the hero's rank type and lit flag. For example, cRankType 1
	/// with bLight true gives "ball_baseN_p". Other rank types, or no loaded hero data, give the
	/// plain base, such as "ball_base".
	/// </summary>
	string GetBallBaseName(bool bLight)
	{
		string name = "ball_base";

		if(m_heroData != null)
		{
			switch(m_heroData.cRankType)
			{
			case 1:		name += "N";
				break;
			case 2:		name += "M";
				break;
			}
		}
		
		if(bLight)
		{
			name += "_p";
		}
		
		return name;		
	}
	
	/// <summary>
	/// A drag ends the press loop in OnPressEvtCo and marks the gesture so the release does not
	/// count as a click.
	/// </summary>
	void OnDragEvt(GameObject go, Vector2 delta)
	{
		m_bPressState = false;
		m_bDragState = true;
	}
	
	/// <summary>
	/// Stops a pending press coroutine so it cannot open a window or fire a click after the ball is
	/// hidden.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// Current lit or unlit choice, written only by ChangeSelectType.
	/// </summary>
	public bool m_bSelect;
	/// <summary>
	/// Shared between the UI event callbacks and OnPressEvtCo: press is true while the finger is
	/// down, and drag blocks the click on release.
	/// </summary>
	bool m_bDragState, m_bPressState;
	/// <summary>
	/// Rank effect objects indexed by SetFaceEffect; rank 10 needs at least 17 entries.
	/// </summary>
	public GameObject[] m_EffectObj;
	public UIEventListener.VoidDelegate m_ClickEvt;
	/// <summary>
	/// On press down, any earlier press coroutine is stopped and a fresh one started. On release
	/// only the flag changes, which lets the running loop exit and decide on a click.
	/// </summary>
	void OnPressEvt(GameObject go, bool state)
	{
		m_bPressState = state;
		
		if(state)
		{
			m_bDragState = false;
			
			StopAllCoroutines();
			StartCoroutine("OnPressEvtCo");
		}		
	}
	
	/// <summary>
	/// Without a tutorial window, this polls each frame while pressed. A started drag aborts
	/// silently, and a hold of 0.3 seconds or more opens the detail window and ends without a
	/// click. For example, a release after 0.2 seconds leaves the loop and falls through to the
	/// click check. With a tutorial window the loop is skipped, so the click check runs as soon as
	/// the press starts.
	/// </summary>
	IEnumerator OnPressEvtCo()
	{
		float fStartTime = Time.time;
		
		if(NewHandWnd.m_Self == null)
		{
			while(m_bPressState)
			{
				if(UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
				{
					yield break;
				}
				
				if(Time.time - fStartTime >= 0.3f)
				{
					if(GeneralWnd<HeroDetailWnd>.m_Self != null)
					{
						GeneralWnd<HeroDetailWnd>.DestroyWnd();
					}
					
					if(m_HeroDBData != null)
					{
						// Only the player's own heroes are refreshed from the live cache, so the
						// window shows current stats; other accounts' records are shown as stored.
						if(m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
						{
							DB_HERO_DATA latestData=  GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
							
							if(latestData != null)
								m_HeroDBData = latestData;
						}
						
						HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroDBData, true, true, false);
						// The button is still showing its pressed sprite at this point, so it is
						// reset to the normal sprite and resized.
						m_HeroBallBtn.GetComponent<UIImageButton>().target.spriteName = m_HeroBallBtn.GetComponent<UIImageButton>().normalSprite;
						m_HeroBallBtn.GetComponent<UIImageButton>().target.MakePixelPerfect();
					}
					yield break;
				}
				
				yield return new WaitForEndOfFrame();
			}
		}
		
		// A click needs no drag during the gesture, a handler, and one of the selectable states
		// listed in the m_State setter.
		if(!m_bDragState && m_ClickEvt != null)
		{
			if(m_State == HeroSelectWnd.FilterResult.NONE ||
				m_State == HeroSelectWnd.FilterResult.DEFAULT ||
				m_State == HeroSelectWnd.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
			   	m_State == HeroSelectWnd.FilterResult.SELECTED_FOR_EDIT_TEAM || 
			    m_State == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PVPTEAM ||
			    m_State == HeroSelectWnd.FilterResult.SELECTED_FOR_PVPTEAM ||
				m_State == HeroSelectWnd.FilterResult.IN_TEAM_FOR_GUILDTEAM ||
				m_State == HeroSelectWnd.FilterResult.SELECTED_FOR_GUILDTEAM ||
				m_State == HeroSelectWnd.FilterResult.IN_TEAM_FOR_PCTEAM ||
			    m_State == HeroSelectWnd.FilterResult.SELECTED_FOR_PCTEAM)
			{
				m_ClickEvt(m_HeroBallBtn.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Fires the click directly without a press gesture, and only in the NONE or DEFAULT states.
	/// </summary>
	public void NewHandUseClickPos1HeroBall()
	{
		if(!m_bDragState && m_ClickEvt != null)
		{
			if(m_State == HeroSelectWnd.FilterResult.NONE ||
				m_State == HeroSelectWnd.FilterResult.DEFAULT)
			{
				m_ClickEvt(m_HeroBallBtn.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Always loads the plain "HeroBall" prefab and fills it before parenting. If the unique ID is
	/// not in the player's hero dictionary, the ball is returned unfilled.
	/// </summary>
	public static HeroBall Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID, bool bRankEffect, HeroSelectWnd.FilterResult state)
	{
		HeroBall heroBall = GData.dataLoadManager.LoadObject("HeroBall",  "ResGUI/HeroWnd/").GetComponent<HeroBall>();
		
		NGUITools.SetActive(heroBall.gameObject, true);
		
		heroBall.UpdateData(lHeroUniqID, bRankEffect, state);
		
		heroBall.transform.parent = parentTrans;
		
		heroBall.transform.localPosition = localPos;
		
		return heroBall;
	}
	
	/// <summary>
	/// Chooses the prefab with rank effects when bRankEffect is set, then parents it before
	/// filling. A null record leaves the prefab's defaults in place.
	/// </summary>
	public static HeroBall Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, bool bRankEffect, HeroSelectWnd.FilterResult state)
	{
		GameObject heroBallgo;
		 
		if(bRankEffect)
			heroBallgo = GData.dataLoadManager.LoadObject("HeroBall_Effect",  "ResGUI/HeroWnd/");
		else
			heroBallgo = GData.dataLoadManager.LoadObject("HeroBall",  "ResGUI/HeroWnd/");
			
		HeroBall heroBall = heroBallgo.GetComponent<HeroBall>();
		
		heroBall.transform.parent = parentTrans;
		
		heroBall.transform.localPosition = localPos;

		heroBall.UpdateData(heroDBData, bRankEffect, state);
		
		return heroBall;
	}
	
	/// <summary>
	/// Stores the record and state only, without face, level or rank sprites; UpdateDataForFriend
	/// fills those. m_heroData is still unset here, so the state setter uses the plain "ball_base"
	/// sprites.
	/// </summary>
	public static HeroBall CreateByFriendObj(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, HeroSelectWnd.FilterResult state)
	{
		HeroBall heroBall = GData.dataLoadManager.LoadObject("HeroBall",  "ResGUI/HeroWnd/").GetComponent<HeroBall>();
		
		heroBall.transform.parent = parentTrans;

		heroBall.transform.localPosition = localPos;

		heroBall.m_HeroDBData = heroDBData;
		
		heroBall.m_State = state;
		
		return heroBall;
	}

	/// <summary>
	/// Fills the visuals from another player's record without looking it up in the local hero
	/// dictionary. It leaves m_State and the state label as they were.
	/// </summary>
	public void UpdateDataForFriend(DB_HERO_DATA heroDBData)
	{
		m_HeroDBData = heroDBData;

		ProtoHero heroObj = new ProtoHero(m_HeroDBData);
		if(heroObj == null)
		{
			return;
		}
		
		m_HeroData = heroObj.XmlData;
		
		m_Face.SetIconEx(heroObj.XmlData.uPicid.ToString (), "ball_1", "ResDATA/MERC_BALL/", false, true);
		m_HeroLv.text = string.Format( _STRINGDATA_.GetString( 179 ), heroObj.nLevel );
		m_Rank.spriteName = _HERODATA_.GetPicName(heroObj.XmlData.cRank, GData.GetCountryString());
		m_Rank2.spriteName = "stars_s" + heroObj.XmlData.cRank;
		
		m_Rank2.MakePixelPerfect();
		m_Mask.spriteName = TransData.AttribBallName(  heroObj.XmlData.cAttrib );
		
		SetFaceEffect();
	}
	
	/// <summary>
	/// Re-reads the hero by unique ID from the player's own dictionary and resets the state to
	/// NONE. Records absent from that dictionary leave the ball unchanged.
	/// </summary>
	public void ReUpdateData()
	{
		if(m_HeroDBData  == null)
			return;
		
		UpdateData(m_HeroDBData.lUniqID);
	}

	public void UpdateData(long lHeroUID)
	{
		UpdateData(lHeroUID, false, HeroSelectWnd.FilterResult.NONE);
	}
	
	public void UpdateData(long lHeroUID, HeroSelectWnd.FilterResult state)
	{
		UpdateData(lHeroUID, false, state);
	}
	
	public void UpdateData(long lHeroUID, bool bRankEffect, HeroSelectWnd.FilterResult state)
	{
		DB_HERO_DATA heroDBData = null;
		// An unknown ID returns silently and leaves the current display as it is.
		if(!GData.PlayerParams.m_HeroDatas.TryGetValue(lHeroUID, out heroDBData))
		{
			return;
		}
		
		UpdateData(heroDBData, bRankEffect, state, HeroSelectWnd.FilterType.NONE);
	}
	
	public void UpdateData(DB_HERO_DATA heroDBData, bool bRankEffect, HeroSelectWnd.FilterResult state, HeroSelectWnd.FilterType type = HeroSelectWnd.FilterType.NONE)
	{
		if(heroDBData == null)
		{
			return;
		}

		m_HeroDBData = heroDBData;
		
		ProtoHero heroObj = new ProtoHero(m_HeroDBData);
		if(heroObj == null)
		{
			return;
		}
		
		// Set before SetFaceEffect and the m_State setter, since both read m_heroData for the rank
		// and the sprite suffix.
		m_HeroData = heroObj.XmlData;

		m_Face.LoadAndSetIconEx(heroObj.XmlData.uPicid.ToString (), "ball_1", "ResDATA/MERC_BALL/", false, false);
		m_HeroLv.text = string.Format( _STRINGDATA_.GetString( 179 ), heroObj.nLevel );
		m_Rank.spriteName = _HERODATA_.GetPicName(heroObj.XmlData.cRank, GData.GetCountryString());
		m_Rank2.spriteName = "stars_s" + heroObj.XmlData.cRank;
		
		m_Rank2.MakePixelPerfect();
		m_Mask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(  heroObj.XmlData.cAttrib ), "ui_common01", true);
		
		SetFaceEffect();
		
		m_State = state;
		
		// For NONE, automatic labels are tried in order of priority. First comes string 1147 when
		// IsAdvanture is true, unless the filter is ADVANTURE, DEFAULT or SELL. Next comes string
		// 1148 for membership in a party slot, then string 1188 for any of four team flags. Each
		// later check runs only while the label is empty or hidden.
		if(m_state == HeroSelectWnd.FilterResult.NONE)
		{
			if(type != HeroSelectWnd.FilterType.ADVANTURE && type != HeroSelectWnd.FilterType.DEFAULT &&
				type != HeroSelectWnd.FilterType.SELL)
			{
				if(heroDBData.IsAdvanture ())
				{
					m_StateLabel.gameObject.SetActive(true);
					m_StateLabel.text = _STRINGDATA_.GetString( 1147 );
				}
			}
			
			if(m_StateLabel.text == string.Empty || !m_StateLabel.gameObject.activeInHierarchy)
			{
				if(type != HeroSelectWnd.FilterType.EDIT_TEAM && type != HeroSelectWnd.FilterType.DEFAULT &&
			   		type != HeroSelectWnd.FilterType.SELL &&
					type != HeroSelectWnd.FilterType.PVP_EDIT_TEAM &&
					type != HeroSelectWnd.FilterType.GUILD_EDIT_TEAM &&
					type != HeroSelectWnd.FilterType.R_ONLY &&
					type != HeroSelectWnd.FilterType.G_ONLY &&
					type != HeroSelectWnd.FilterType.B_ONLY &&
					type != HeroSelectWnd.FilterType.CHINA_ONLY &&
					type != HeroSelectWnd.FilterType.JAPAN_ONLY &&
					type != HeroSelectWnd.FilterType.INDIA_ONLY &&
						type != HeroSelectWnd.FilterType.PC_EDIT_TEAM)
				{
					// Checks four main and two sub slots of each party, and stops at the first
					// party that contains this hero.
					foreach (DB_PARTY party in GData.PlayerParams.m_Party.ToArray())
					{
						if(party.lMain1 == heroDBData.lUniqID ||
						  party.lMain2 == heroDBData.lUniqID ||
						  party.lMain3 == heroDBData.lUniqID ||
						  party.lMain4 == heroDBData.lUniqID ||
						  party.lSub1	== heroDBData.lUniqID ||
						  party.lSub2 == heroDBData.lUniqID)
						{			
							m_StateLabel.gameObject.SetActive(true);
							m_StateLabel.text = _STRINGDATA_.GetString( 1148 );
							break;
						}
					}
					
					if(m_StateLabel.text == string.Empty || !m_StateLabel.gameObject.activeInHierarchy)
					{
						// Any one of the PVP, guild, champion or PC team bits is enough.
						if((heroDBData.uFlag & (uint)DB_HERO_DATA.FLAG.PVP_TEAM) != 0 ||
							(heroDBData.uFlag & (uint)DB_HERO_DATA.FLAG.GUILD_TEAM) != 0 ||
							(heroDBData.uFlag & (uint)DB_HERO_DATA.FLAG.CHAMPION_TEAM) != 0 ||
							(heroDBData.uFlag & (uint)DB_HERO_DATA.FLAG.PC_TEAM) != 0)
						{
							m_StateLabel.gameObject.SetActive(true);
							m_StateLabel.text = _STRINGDATA_.GetString( 1188 );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggles the lit state and returns the new value.
	/// </summary>
	public bool ChangeSelectType()
	{		
		return ChangeSelectType(!m_bSelect);
	}
	
	public bool ChangeSelectType(bool bSelect)
	{
		// Assigns m_bSelect and then branches on the new value. Only normal and hover sprites
		// change, so the pressed sprite set by the m_State setter stays as it is.
		if(m_bSelect = bSelect)
		{
			m_HeroBallBtn.normalSprite = GetBallBaseName(true);
			m_HeroBallBtn.hoverSprite = GetBallBaseName(true);
			m_HeroBallBtn.target.spriteName = GetBallBaseName(true);
		}
		else
		{
			m_HeroBallBtn.normalSprite = GetBallBaseName(false);
			m_HeroBallBtn.hoverSprite = GetBallBaseName(false);
			m_HeroBallBtn.target.spriteName = GetBallBaseName(false);			
		}
						
		m_HeroBallBtn.target.MakePixelPerfect();
		
		return bSelect;
	}
	
	/// <summary>
	/// Hides every effect object, then turns on the ones for m_heroData.cRank. It reads the field
	/// directly, so hero data must be set first. For example, rank 9 enables indices 0, 3 and 13.
	/// Rank 10 also depends on cRankType 0 to 2, and ranks 1, 2 or any other value show no effect.
	/// </summary>
	public void SetFaceEffect()
	{
		foreach (var item in m_EffectObj)
		{
			item.SetActive(false);	
		}
		
		_HERODATA_ heroData = m_heroData;
		
		// The background is renamed and resized only when its name differs, which avoids an extra
		// MakePixelPerfect call.
		if(m_Background1.spriteName != GetBallBaseName(false))
		{
			m_Background1.spriteName = GetBallBaseName(false);
			m_Background1.MakePixelPerfect();
		}
		
		switch(heroData.cRank)
		{
		case 1:
		case 2:
			break;
			
		case 3:
			m_EffectObj[7].SetActive(true);
			break;
			
		case 4:
			m_EffectObj[8].SetActive(true);
			break;
			
		case 5:
			m_EffectObj[6].SetActive(true);
			m_EffectObj[9].SetActive(true);
			break;
			
		case 6:
			m_EffectObj[1].SetActive(true);
			m_EffectObj[10].SetActive(true);
			break;
			
		case 7:
			m_EffectObj[2].SetActive(true);
			m_EffectObj[11].SetActive(true);
			break;
			
		case 8:
			m_EffectObj[4].SetActive(true);
			m_EffectObj[12].SetActive(true);
			break;
			
		case 9:
			m_EffectObj[0].SetActive(true);
			m_EffectObj[3].SetActive(true);
			m_EffectObj[13].SetActive(true);
			break;
			
		case 10:
			switch(heroData.cRankType)
			{
			case 0:
				m_EffectObj[2].SetActive(true);
				m_EffectObj[5].SetActive(true);
				m_EffectObj[14].SetActive(true);
				break;
				
			case 1:
				m_EffectObj[14].SetActive(true);
				m_EffectObj[15].SetActive(true);
				break;
				
			case 2:
				m_EffectObj[14].SetActive(true);
				m_EffectObj[16].SetActive(true);
				break;
			}
			break;
		}
	}
	
	/// <summary>
	/// Default click handler with the same steps as the long-press path. An open detail window is
	/// destroyed first, so only one exists.
	/// </summary>
	public void OpenHeroDetailWnd(GameObject go)
	{
		if(GeneralWnd<HeroDetailWnd>.m_Self != null)
		{
			GeneralWnd<HeroDetailWnd>.DestroyWnd();
		}
		
		if(m_HeroDBData != null)
		{
			if(m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
			{
				DB_HERO_DATA latestData=  GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
				
				if(latestData != null)
					m_HeroDBData = latestData;
			}
			
			HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroDBData, true, true, false);
			m_HeroBallBtn.GetComponent<UIImageButton>().target.spriteName = m_HeroBallBtn.GetComponent<UIImageButton>().normalSprite;
			m_HeroBallBtn.GetComponent<UIImageButton>().target.MakePixelPerfect();
		}
	}
}
