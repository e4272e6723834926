/*
 * Shows up to four hero portraits in one row of a hero book window and turns presses on them into
 * either an attack animation or a detail view. Create or Clone makes the row, and SetData must run
 * next: it wires the press and drag handlers and fills each slot from the hero group and hero
 * tables. A press starts a per-slot coroutine that checks the shared press and drag flags every
 * frame. A short tap plays an attack animation that returns to the idle loop through end
 * callbacks. A hold of 0.3 seconds opens the detail window, or an alert if the player has not
 * logged that hero.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class HeroFourObj : MonoBehaviour
{
	public GameObject m_HeroObj1;

	public GameObject m_HeroObj2;

	public GameObject m_HeroObj3;

	public GameObject m_HeroObj4;

	public GameObject m_PicBtn1;

	public GameObject m_PicBtn2;

	public GameObject m_PicBtn3;

	public GameObject m_PicBtn4;

	public UISprite m_Pic1;

	public UISprite m_Pic2;

	public UISprite m_Pic3;

	public UISprite m_Pic4;

	public UILabel m_HeroName1;

	public UILabel m_HeroName2;

	public UILabel m_HeroName3;

	public UILabel m_HeroName4;

	public UILabel m_HeroNo1;

	public UILabel m_HeroNo2;

	public UILabel m_HeroNo3;

	public UILabel m_HeroNo4;

	/// <summary>
	/// Hero group ID for slot 1, used as the key into the hero group table; 0 marks the slot as
	/// empty, and SetData then hides m_HeroObj1.
	/// </summary>
	public uint m_PicID1;

	public uint m_PicID2;

	public uint m_PicID3;

	public uint m_PicID4;

	public UISpriteAnimation m_Ani1;

	public UISpriteAnimation m_Ani2;

	public UISpriteAnimation m_Ani3;

	public UISpriteAnimation m_Ani4;

	/// <summary>
	/// True while slot 1's attack sequence is playing, so another tap cannot restart it before
	/// Ani1_KeepWait clears the flag.
	/// </summary>
	private bool bShowAtk1 = false;

	private bool bShowAtk2 = false;

	private bool bShowAtk3 = false;

	private bool bShowAtk4 = false;

	/// <summary>
	/// Hero group row for slot 1, cached by SetData; the animation methods read its uSDPicID, so
	/// they need SetData to have filled it first.
	/// </summary>
	private _HEROGROUPDATA_ aHerpGroupData1;

	private _HEROGROUPDATA_ aHerpGroupData2;

	private _HEROGROUPDATA_ aHerpGroupData3;

	private _HEROGROUPDATA_ aHerpGroupData4;

	/// <summary>
	/// Set to the position passed to Create or Clone; nothing in this class reads it.
	/// </summary>
	public Vector3 m_Center;

	/// <summary>
	/// Set by any drag on the four buttons; a coroutine checks it after release and skips the tap
	/// animation when it is set.
	/// </summary>
	private bool m_bDragState = false;

	/// <summary>
	/// Mirrors whether a button is still held; all four slots share it, and the running coroutine
	/// loops only while it stays true.
	/// </summary>
	private bool m_bPressState = false;

	/// <summary>
	/// Loads the row prefab, places it under Parent at Pos and stores the four IDs, but does not
	/// fill the slots, so callers must call SetData afterwards.
	/// </summary>
	public static HeroFourObj Create(Transform Parent, Vector3 Pos, uint lPicID1, uint lPicID2, uint lPicID3, uint lPicID4)
	{
		HeroFourObj component = GData.dataLoadManager.LoadObject("HeroFourObj", "ResGUI/VientianeBookWnd/").GetComponent<HeroFourObj>();
		component.transform.parent = Parent;
		component.transform.localPosition = Pos;
		component.m_PicID1 = lPicID1;
		component.m_PicID2 = lPicID2;
		component.m_PicID3 = lPicID3;
		component.m_PicID4 = lPicID4;
		component.m_Center = Pos;
		// UIDragPanelContents passes drags that start on a button to the enclosing NGUI draggable
		// panel, so the list can still scroll when the user touches a portrait.
		component.m_PicBtn1.AddComponent<UIDragPanelContents>();
		component.m_PicBtn2.AddComponent<UIDragPanelContents>();
		component.m_PicBtn3.AddComponent<UIDragPanelContents>();
		component.m_PicBtn4.AddComponent<UIDragPanelContents>();
		NGUITools.SetActive(component.gameObject, true);
		return component;
	}

	/// <summary>
	/// Adds a second HeroFourObj to src's own GameObject that shares all of src's widgets and has
	/// new IDs. It does not reparent, move or add drag components, and SetData must still be
	/// called.
	/// </summary>
	public static HeroFourObj Clone(HeroFourObj src, Vector3 Pos, uint lPicID1, uint lPicID2, uint lPicID3, uint lPicID4)
	{
		HeroFourObj heroFourObj = src.gameObject.AddComponent<HeroFourObj>();
		heroFourObj.m_HeroObj1 = src.m_HeroObj1;
		heroFourObj.m_HeroObj2 = src.m_HeroObj2;
		heroFourObj.m_HeroObj3 = src.m_HeroObj3;
		heroFourObj.m_HeroObj4 = src.m_HeroObj4;
		heroFourObj.m_PicBtn1 = src.m_PicBtn1;
		heroFourObj.m_PicBtn2 = src.m_PicBtn2;
		heroFourObj.m_PicBtn3 = src.m_PicBtn3;
		heroFourObj.m_PicBtn4 = src.m_PicBtn4;
		heroFourObj.m_Pic1 = src.m_Pic1;
		heroFourObj.m_Pic2 = src.m_Pic2;
		heroFourObj.m_Pic3 = src.m_Pic3;
		heroFourObj.m_Pic4 = src.m_Pic4;
		heroFourObj.m_HeroName1 = src.m_HeroName1;
		heroFourObj.m_HeroName2 = src.m_HeroName2;
		heroFourObj.m_HeroName3 = src.m_HeroName3;
		heroFourObj.m_HeroName4 = src.m_HeroName4;
		heroFourObj.m_HeroNo1 = src.m_HeroNo1;
		heroFourObj.m_HeroNo2 = src.m_HeroNo2;
		heroFourObj.m_HeroNo3 = src.m_HeroNo3;
		heroFourObj.m_HeroNo4 = src.m_HeroNo4;
		heroFourObj.m_PicID1 = lPicID1;
		heroFourObj.m_PicID2 = lPicID2;
		heroFourObj.m_PicID3 = lPicID3;
		heroFourObj.m_PicID4 = lPicID4;
		heroFourObj.m_Ani1 = src.m_Ani1;
		heroFourObj.m_Ani2 = src.m_Ani2;
		heroFourObj.m_Ani3 = src.m_Ani3;
		heroFourObj.m_Ani4 = src.m_Ani4;
		heroFourObj.m_Center = Pos;
		return heroFourObj;
	}

	/// <summary>
	/// Assigns the press and drag handlers first, then configures slots 1 to 4 in order. A missing
	/// group row or hero row ends the method at once, so that slot and every later slot keep their
	/// previous state.
	/// </summary>
	public void SetData()
	{
		UIEventListener.Get(m_PicBtn1).onPress = OnPressEvt1;
		UIEventListener.Get(m_PicBtn2).onPress = OnPressEvt2;
		UIEventListener.Get(m_PicBtn3).onPress = OnPressEvt3;
		UIEventListener.Get(m_PicBtn4).onPress = OnPressEvt4;
		UIEventListener.Get(m_PicBtn1).onDrag = OnDragEvt;
		UIEventListener.Get(m_PicBtn2).onDrag = OnDragEvt;
		UIEventListener.Get(m_PicBtn3).onDrag = OnDragEvt;
		UIEventListener.Get(m_PicBtn4).onDrag = OnDragEvt;
		// Reused by all four slots; each branch overwrites it with the hero row for its own group.
		_HERODATA_ data = null;
		if (m_PicID1 != 0)
		{
			aHerpGroupData1 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID1);
			// The group row points to the hero row through uHeroXID, and the hero row supplies the
			// display name.
			data = ((aHerpGroupData1 != null) ? _GAMEDATA_<uint, _HERODATA_>.GetData(aHerpGroupData1.uHeroXID) : null);
			if (aHerpGroupData1 == null || data == null)
			{
				return;
			}
			// Naming the sprite's GameObject after the group ID lets SetPicActive find the group
			// row again from the callback argument alone.
			m_Pic1.gameObject.name = m_PicID1.ToString();
			// The static icon is frame "<uSDPicID>w-00", for example "105w-00" when uSDPicID is
			// 105. SetPicActive runs as the load callback with m_Pic1 as its argument.
			m_Pic1.LoadAndSetIconEx(aHerpGroupData1.uSDPicID + "w-00", aHerpGroupData1.pPicPath, "ResDATA/MERC_PIC/" + aHerpGroupData1.pPicPath + "/", SetPicActive, m_Pic1);
			// PadLeft pads to at least three digits and never cuts: uHeroNo 7 gives "No.007", and
			// 1234 gives "No.1234".
			m_HeroNo1.text = "No." + aHerpGroupData1.uHeroNo.ToString().PadLeft(3, '0');
			m_HeroNo1.gameObject.SetActive(!GData.CheckCountry_JP());
			// When CheckCountry_JP is false the real name always shows; otherwise a hero that is
			// not logged shows a placeholder instead of the name.
			m_HeroName1.text = ((!GData.CheckCountry_JP()) ? data.pName : ((!GData.PlayerParams.IsLogHeroPicID(m_PicID1)) ? "？？？" : data.pName));
			// Logged heroes draw in full white. Unlogged ones draw black when CheckCountry_JP is
			// true; otherwise they draw as Lerp(white, black, 0.7), which is RGB 0.3, 0.3, 0.3.
			m_Pic1.color = (GData.PlayerParams.IsLogHeroPicID(m_PicID1) ? Color.white : ((!GData.CheckCountry_JP()) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.black));
			// Ani1_Atk does nothing unless this animation is enabled, so only logged heroes can
			// play the tap attack.
			m_Ani1.enabled = GData.PlayerParams.IsLogHeroPicID(m_PicID1);
			m_HeroObj1.SetActive(true);
		}
		else
		{
			m_HeroObj1.SetActive(false);
		}
		if (m_PicID2 != 0)
		{
			aHerpGroupData2 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID2);
			data = ((aHerpGroupData2 != null) ? _GAMEDATA_<uint, _HERODATA_>.GetData(aHerpGroupData2.uHeroXID) : null);
			if (aHerpGroupData2 == null || data == null)
			{
				return;
			}
			m_Pic2.gameObject.name = m_PicID2.ToString();
			m_Pic2.LoadAndSetIconEx(aHerpGroupData2.uSDPicID + "w-00", aHerpGroupData2.pPicPath, "ResDATA/MERC_PIC/" + aHerpGroupData2.pPicPath + "/", SetPicActive, m_Pic2);
			m_HeroNo2.text = "No." + aHerpGroupData2.uHeroNo.ToString().PadLeft(3, '0');
			m_HeroNo2.gameObject.SetActive(!GData.CheckCountry_JP());
			m_HeroName2.text = ((!GData.CheckCountry_JP()) ? data.pName : ((!GData.PlayerParams.IsLogHeroPicID(m_PicID2)) ? "？？？" : data.pName));
			m_Pic2.color = (GData.PlayerParams.IsLogHeroPicID(m_PicID2) ? Color.white : ((!GData.CheckCountry_JP()) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.black));
			m_Ani2.enabled = GData.PlayerParams.IsLogHeroPicID(m_PicID2);
			m_HeroObj2.SetActive(true);
		}
		else
		{
			m_HeroObj2.SetActive(false);
		}
		if (m_PicID3 != 0)
		{
			aHerpGroupData3 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID3);
			data = ((aHerpGroupData3 != null) ? _GAMEDATA_<uint, _HERODATA_>.GetData(aHerpGroupData3.uHeroXID) : null);
			if (aHerpGroupData3 == null || data == null)
			{
				return;
			}
			m_Pic3.gameObject.name = m_PicID3.ToString();
			m_Pic3.LoadAndSetIconEx(aHerpGroupData3.uSDPicID + "w-00", aHerpGroupData3.pPicPath, "ResDATA/MERC_PIC/" + aHerpGroupData3.pPicPath + "/", SetPicActive, m_Pic3);
			m_HeroNo3.text = "No." + aHerpGroupData3.uHeroNo.ToString().PadLeft(3, '0');
			m_HeroNo3.gameObject.SetActive(!GData.CheckCountry_JP());
			m_HeroName3.text = ((!GData.CheckCountry_JP()) ? data.pName : ((!GData.PlayerParams.IsLogHeroPicID(m_PicID3)) ? "？？？" : data.pName));
			m_Pic3.color = (GData.PlayerParams.IsLogHeroPicID(m_PicID3) ? Color.white : ((!GData.CheckCountry_JP()) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.black));
			m_Ani3.enabled = GData.PlayerParams.IsLogHeroPicID(m_PicID3);
			m_HeroObj3.SetActive(true);
		}
		else
		{
			m_HeroObj3.SetActive(false);
		}
		if (m_PicID4 != 0)
		{
			aHerpGroupData4 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID4);
			data = ((aHerpGroupData4 != null) ? _GAMEDATA_<uint, _HERODATA_>.GetData(aHerpGroupData4.uHeroXID) : null);
			if (aHerpGroupData4 == null || data == null)
			{
				return;
			}
			m_Pic4.gameObject.name = m_PicID4.ToString();
			m_Pic4.LoadAndSetIconEx(aHerpGroupData4.uSDPicID + "w-00", aHerpGroupData4.pPicPath, "ResDATA/MERC_PIC/" + aHerpGroupData4.pPicPath + "/", SetPicActive, m_Pic4);
			m_HeroNo4.text = "No." + aHerpGroupData4.uHeroNo.ToString().PadLeft(3, '0');
			m_HeroNo4.gameObject.SetActive(!GData.CheckCountry_JP());
			m_HeroName4.text = ((!GData.CheckCountry_JP()) ? data.pName : ((!GData.PlayerParams.IsLogHeroPicID(m_PicID4)) ? "？？？" : data.pName));
			m_Pic4.color = (GData.PlayerParams.IsLogHeroPicID(m_PicID4) ? Color.white : ((!GData.CheckCountry_JP()) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.black));
			m_Ani4.enabled = GData.PlayerParams.IsLogHeroPicID(m_PicID4);
			m_HeroObj4.SetActive(true);
		}
		else
		{
			m_HeroObj4.SetActive(false);
		}
	}

	/// <summary>
	/// Shared by all four buttons. It clears the press flag, so the running coroutine leaves its
	/// loop, and marks a drag, so no tap animation plays after release.
	/// </summary>
	private void OnDragEvt(GameObject go, Vector2 v2)
	{
		m_bPressState = false;
		m_bDragState = true;
	}

	/// <summary>
	/// Release only updates the press flag; the coroutine started on press notices the change on
	/// its next frame.
	/// </summary>
	private void OnPressEvt1(GameObject go, bool state)
	{
		m_bPressState = state;
		if (state)
		{
			m_bDragState = false;
			// Stops any coroutine from an earlier press, including one on another slot, because
			// all slots share the same flags.
			StopAllCoroutines();
			// Started by name, so renaming OpenHeroDetail1 without updating this string means the
			// coroutine will not start.
			StartCoroutine("OpenHeroDetail1");
		}
	}

	private void OnPressEvt2(GameObject go, bool state)
	{
		m_bPressState = state;
		if (state)
		{
			m_bDragState = false;
			StopAllCoroutines();
			StartCoroutine("OpenHeroDetail2");
		}
	}

	private void OnPressEvt3(GameObject go, bool state)
	{
		m_bPressState = state;
		if (state)
		{
			m_bDragState = false;
			StopAllCoroutines();
			StartCoroutine("OpenHeroDetail3");
		}
	}

	private void OnPressEvt4(GameObject go, bool state)
	{
		m_bPressState = state;
		if (state)
		{
			m_bDragState = false;
			StopAllCoroutines();
			StartCoroutine("OpenHeroDetail4");
		}
	}

	/// <summary>
	/// Decides between tap and hold for slot 1. It polls once per frame while the button is held
	/// and stops at once if NGUI reports a drag. When 0.3 seconds pass while held, it opens the
	/// detail view and ends. If the press ends sooner without a drag, it plays the attack
	/// animation.
	/// </summary>
	private System.Collections.IEnumerator OpenHeroDetail1()
	{
		float fStartTime = Time.time;
		while (m_bPressState)
		{
			// Catches a drag that NGUI has begun before any onDrag event reached OnDragEvt.
			if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
			{
				yield break;
			}
			// Time.time is scaled game time, so the 0.3-second hold threshold stretches or shrinks
			// with Time.timeScale.
			if (Time.time - fStartTime >= 0.3f)
			{
				if (GData.PlayerParams.IsLogHeroPicID(m_PicID1))
				{
					_HEROGROUPDATA_ tGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID1);
					// The detail window takes a full hero record, so a default level-1 record is
					// built from the hero ID.
					DB_HERO_DATA dbdata = CreateFakeHero(tGroupData.uHeroXID);
					// Only one detail window exists at a time; any open one is destroyed before
					// the new one is made.
					if (GeneralWnd<HeroDetailWnd>.m_Self != null)
					{
						GeneralWnd<HeroDetailWnd>.DestroyWnd();
					}
					HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), dbdata, true);
				}
				else
				{
					// Format string 5819 from the string table gets the slot's label text, which
					// for an unlogged hero may be the placeholder set in SetData.
					AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0f, 0f, -1200f), string.Format(_STRINGDATA_.GetString(5819u), m_HeroName1.text), null);
				}
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		// The loop also ends when OnDragEvt clears the press flag, and this check keeps that case
		// from counting as a tap.
		if (!m_bDragState)
		{
			Ani1_Atk(m_PicBtn1.gameObject);
		}
	}

	/// <summary>
	/// Same tap-or-hold logic as OpenHeroDetail1, for slot 2's ID, label and animation.
	/// </summary>
	private System.Collections.IEnumerator OpenHeroDetail2()
	{
		float fStartTime = Time.time;
		while (m_bPressState)
		{
			if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
			{
				yield break;
			}
			if (Time.time - fStartTime >= 0.3f)
			{
				if (GData.PlayerParams.IsLogHeroPicID(m_PicID2))
				{
					_HEROGROUPDATA_ tGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID2);
					DB_HERO_DATA dbdata = CreateFakeHero(tGroupData.uHeroXID);
					if (GeneralWnd<HeroDetailWnd>.m_Self != null)
					{
						GeneralWnd<HeroDetailWnd>.DestroyWnd();
					}
					HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), dbdata, true);
				}
				else
				{
					AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0f, 0f, -1200f), string.Format(_STRINGDATA_.GetString(5819u), m_HeroName2.text), null);
				}
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (!m_bDragState)
		{
			Ani2_Atk(m_PicBtn1.gameObject);
		}
	}

	/// <summary>
	/// Same tap-or-hold logic as OpenHeroDetail1, for slot 3.
	/// </summary>
	private System.Collections.IEnumerator OpenHeroDetail3()
	{
		float fStartTime = Time.time;
		while (m_bPressState)
		{
			if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
			{
				yield break;
			}
			if (Time.time - fStartTime >= 0.3f)
			{
				if (GData.PlayerParams.IsLogHeroPicID(m_PicID3))
				{
					_HEROGROUPDATA_ tGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID3);
					DB_HERO_DATA dbdata = CreateFakeHero(tGroupData.uHeroXID);
					if (GeneralWnd<HeroDetailWnd>.m_Self != null)
					{
						GeneralWnd<HeroDetailWnd>.DestroyWnd();
					}
					HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), dbdata, true);
				}
				else
				{
					AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0f, 0f, -1200f), string.Format(_STRINGDATA_.GetString(5819u), m_HeroName3.text), null);
				}
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (!m_bDragState)
		{
			Ani3_Atk(m_PicBtn1.gameObject);
		}
	}

	/// <summary>
	/// Same tap-or-hold logic as OpenHeroDetail1, for slot 4.
	/// </summary>
	private System.Collections.IEnumerator OpenHeroDetail4()
	{
		float fStartTime = Time.time;
		while (m_bPressState)
		{
			if (UICamera.currentTouch != null && UICamera.currentTouch.dragStarted)
			{
				yield break;
			}
			if (Time.time - fStartTime >= 0.3f)
			{
				if (GData.PlayerParams.IsLogHeroPicID(m_PicID4))
				{
					_HEROGROUPDATA_ tGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_PicID4);
					DB_HERO_DATA dbdata = CreateFakeHero(tGroupData.uHeroXID);
					if (GeneralWnd<HeroDetailWnd>.m_Self != null)
					{
						GeneralWnd<HeroDetailWnd>.DestroyWnd();
					}
					HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), dbdata, true);
				}
				else
				{
					AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0f, 0f, -1200f), string.Format(_STRINGDATA_.GetString(5819u), m_HeroName4.text), null);
				}
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (!m_bDragState)
		{
			Ani4_Atk(m_PicBtn1.gameObject);
		}
	}

	/// <summary>
	/// Load callback from LoadAndSetIconEx. It turns the sibling UISpriteAnimation into a looping
	/// idle animation using frames named "&lt;uSDPicID&gt;w-".
	/// </summary>
	private void SetPicActive(object obj)
	{
		UISprite uISprite = obj as UISprite;
		UISpriteAnimation component = uISprite.gameObject.GetComponent<UISpriteAnimation>();
		if (obj != null)
		{
			// Reads back the group ID that SetData wrote into the sprite's GameObject name.
			_HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(uISprite.gameObject.name));
			component.namePrefix = data.uSDPicID + "w-";
			component.framesPerSecond = 8;
			// Keeps the target sprite's x and sets y from the table offset: nOffsetY 20 gives y =
			// -20 - 68 = -88.
			component.transform.localPosition = new Vector3(component.targetSprite.transform.localPosition.x, -data.nOffsetY - 68, 0f);
			component.loop = true;
			NGUITools.SetActive(component.gameObject, true);
		}
	}

	/// <summary>
	/// Builds a level-1 record with zero experience and no upgrades for display only, taking only
	/// weapon and armor from the hero table; returns null when the hero ID has no row.
	/// </summary>
	private DB_HERO_DATA CreateFakeHero(uint uHeroID)
	{
		_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
		if (data == null)
		{
			return null;
		}
		// lUniqID comes from TELRELIN.Utility.lUnique rather than a stored hero, and lAccID is 0.
		return new DB_HERO_DATA
		{
			lUniqID = TELRELIN.Utility.lUnique,
			nLevel = 1,
			lAccID = 0L,
			lExp = 0L,
			uFlag = 0u,
			uXID = uHeroID,
			lDeleteTime = 0L,
			uGP = 0u,
			uWeapon = data.uWeapon,
			uWReinHP = 0u,
			uWReinATK = 0u,
			uWReinDEF = 0u,
			uWReinCRIT = 0u,
			uArmor = data.uArmor,
			uAReinHP = 0u,
			uAReinATK = 0u,
			uAReinDEF = 0u,
			uAReinCRIT = 0u
		};
	}

	/// <summary>
	/// Starts slot 1's attack sequence of attack, attack again, then idle loop. Each step is
	/// chained through mEndCallBack, which the animation calls when a non-looping run finishes.
	/// </summary>
	private void Ani1_Atk(GameObject Obj)
	{
		if (!(m_Ani1 == null) && m_Ani1.enabled && !bShowAtk1)
		{
			bShowAtk1 = true;
			m_Ani1.loop = false;
			// With uSDPicID 105 the attack frames use prefix "105a-0", and the idle frames use
			// "105w-0".
			m_Ani1.namePrefix = aHerpGroupData1.uSDPicID + GetAtkName;
			m_Ani1.Reset();
			// Reset restarts the animation at its first frame under the new prefix, and the end
			// callback then hands control to Ani1_Atk2.
			m_Ani1.mEndCallBack = Ani1_Atk2;
			m_Ani1.enabled = true;
		}
	}

	/// <summary>
	/// Plays the attack frames a second time with the prefix and non-looping mode unchanged, then
	/// moves on to the idle step.
	/// </summary>
	private void Ani1_Atk2()
	{
		m_Ani1.Reset();
		m_Ani1.mEndCallBack = Ani1_KeepWait;
		m_Ani1.enabled = true;
	}

	/// <summary>
	/// Returns to the looping idle frames. Clearing the callback and bShowAtk1 lets the next tap
	/// start a new sequence.
	/// </summary>
	private void Ani1_KeepWait()
	{
		m_Ani1.loop = true;
		m_Ani1.namePrefix = aHerpGroupData1.uSDPicID + GetWaitName;
		m_Ani1.Reset();
		m_Ani1.enabled = true;
		m_Ani1.mEndCallBack = null;
		bShowAtk1 = false;
	}

	/// <summary>
	/// Slot 2 copy of the attack sequence in Ani1_Atk; it needs aHerpGroupData2 set by SetData.
	/// </summary>
	private void Ani2_Atk(GameObject Obj)
	{
		if (!(m_Ani2 == null) && m_Ani2.enabled && !bShowAtk2)
		{
			bShowAtk2 = true;
			m_Ani2.loop = false;
			m_Ani2.namePrefix = aHerpGroupData2.uSDPicID + GetAtkName;
			m_Ani2.Reset();
			m_Ani2.mEndCallBack = Ani2_Atk2;
			m_Ani2.enabled = true;
		}
	}

	private void Ani2_Atk2()
	{
		m_Ani2.Reset();
		m_Ani2.mEndCallBack = Ani2_KeepWait;
		m_Ani2.enabled = true;
	}

	private void Ani2_KeepWait()
	{
		m_Ani2.loop = true;
		m_Ani2.namePrefix = aHerpGroupData2.uSDPicID + GetWaitName;
		m_Ani2.Reset();
		m_Ani2.enabled = true;
		m_Ani2.mEndCallBack = null;
		bShowAtk2 = false;
	}

	/// <summary>
	/// Slot 3 copy of the attack sequence in Ani1_Atk.
	/// </summary>
	private void Ani3_Atk(GameObject Obj)
	{
		if (!(m_Ani3 == null) && m_Ani3.enabled && !bShowAtk3)
		{
			bShowAtk3 = true;
			m_Ani3.loop = false;
			m_Ani3.namePrefix = aHerpGroupData3.uSDPicID + GetAtkName;
			m_Ani3.Reset();
			m_Ani3.mEndCallBack = Ani3_Atk2;
			m_Ani3.enabled = true;
		}
	}

	private void Ani3_Atk2()
	{
		m_Ani3.Reset();
		m_Ani3.mEndCallBack = Ani3_KeepWait;
		m_Ani3.enabled = true;
	}

	private void Ani3_KeepWait()
	{
		m_Ani3.loop = true;
		m_Ani3.namePrefix = aHerpGroupData3.uSDPicID + GetWaitName;
		m_Ani3.Reset();
		m_Ani3.enabled = true;
		m_Ani3.mEndCallBack = null;
		bShowAtk3 = false;
	}

	/// <summary>
	/// Slot 4 copy of the attack sequence in Ani1_Atk.
	/// </summary>
	private void Ani4_Atk(GameObject Obj)
	{
		if (!(m_Ani4 == null) && m_Ani4.enabled && !bShowAtk4)
		{
			bShowAtk4 = true;
			m_Ani4.loop = false;
			m_Ani4.namePrefix = aHerpGroupData4.uSDPicID + GetAtkName;
			m_Ani4.Reset();
			m_Ani4.mEndCallBack = Ani4_Atk2;
			m_Ani4.enabled = true;
		}
	}

	private void Ani4_Atk2()
	{
		m_Ani4.Reset();
		m_Ani4.mEndCallBack = Ani4_KeepWait;
		m_Ani4.enabled = true;
	}

	private void Ani4_KeepWait()
	{
		m_Ani4.loop = true;
		m_Ani4.namePrefix = aHerpGroupData4.uSDPicID + GetWaitName;
		m_Ani4.Reset();
		m_Ani4.enabled = true;
		m_Ani4.mEndCallBack = null;
		bShowAtk4 = false;
	}

	/// <summary>
	/// Suffixes added after uSDPicID to form the attack and idle frame prefixes used by the
	/// animation steps.
	/// </summary>
	private string GetAtkName => "a-0";

	private string GetWaitName => "w-0";
}
