/*
 * Shows one hero as a selectable ball on the PvE map: portrait, level, rank, attribute mask,
 * remaining PvE HP and either ATK or DEF, plus rank-based glow effects. Create loads the prefab,
 * and Clone adds another component on an existing ball that shares its widgets. Both only store
 * data, so UpdateData must follow to draw it and hook up the click. UpdateData also caches the
 * hero's static data, which SetFaceEffect then reads to pick the effects. A click passes the hero
 * record to the SelectHero callback unless the hero's PvE HP is 0.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class PvEHeroBall : MonoBehaviour
{
	public delegate void SelectHero(DB_HERO_DATA aHero);

	public GameObject m_HeroBallBtn;

	public UISprite m_Rank;
	public UISprite m_Face;
	public UISprite m_Mask;
	public UISprite m_HeroHpBar;

	public UISprite m_DeathPic;
	
	public UILabel m_HeroLv;
	public UILabel m_HeroHp;
	public UILabel m_HeroStatus;

	public GameObject[] m_EffectObj;

	public GameObject m_DefeatMarkObj;

	/// <summary>
	/// Chooses the stat line that UpdateData writes: ATK or DEF with its value, while NULL leaves
	/// the line empty.
	/// </summary>
	public enum ViewStatus
	{
		NULL,
		ATK,
		DEF,
	}

	public SelectHero m_SelectHero;

	public Vector3 m_Center;

	DB_HERO_DATA m_HeroDBData;

	ViewStatus m_viewStatus = ViewStatus.NULL;

	_HERODATA_ m_heroData;
	/// <summary>
	/// Loads the static hero data by the record's uXID on first read and caches it; UpdateData
	/// overwrites the cache with the ProtoHero's data.
	/// </summary>
	_HERODATA_ m_HeroData
	{
		get
		{
			return m_heroData != null ? m_heroData : m_heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
		}
		set
		{
			m_heroData = value;
		}
	}

	void Start() 
	{
		if (GData.CheckCountry_TI())
		{
			m_DeathPic.LoadAndSetIconExbyAtlas("Die_ti", "uiWordForTI", true);

		}
	
	}
	void ToSelectHero(GameObject Obj)
	{
		// A PvE HP of 0 marks a defeated hero, whose ball shows the defeat mark and ignores
		// clicks.
		if (m_HeroDBData.iPvE_HP == 0)
		{
			return;
		}

		if (m_SelectHero != null && m_HeroDBData != null)
		{
			m_SelectHero(m_HeroDBData);
		}
	}

	public static PvEHeroBall Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, SelectHero func, ViewStatus viewStatus)
	{
		PvEHeroBall pvEHeroBall = GData.dataLoadManager.LoadObject("PvEHeroBall", "ResGUI/MapWnd/").GetComponent<PvEHeroBall>();
		pvEHeroBall.transform.parent = parentTrans;
		pvEHeroBall.transform.localPosition = localPos;
		NGUITools.SetActive(pvEHeroBall.gameObject, true);

		pvEHeroBall.m_HeroBallBtn.AddComponent<UIDragPanelContents>();
		pvEHeroBall.m_Center = localPos;

		pvEHeroBall.m_HeroDBData = heroDBData;
		pvEHeroBall.m_SelectHero = func;
		
		pvEHeroBall.m_viewStatus = viewStatus;

		if (GData.CheckCountry_TI())
		{
			pvEHeroBall.m_Rank.LoadAndSetIconExbyAtlas("rank1_ti", "uiHeroBall", true);
		}

		return pvEHeroBall;
	}

	public static PvEHeroBall Clone(PvEHeroBall src, Vector3 localPos, DB_HERO_DATA heroDBData, SelectHero func, ViewStatus viewStatus)
	{
		
		// The new component sits on src's own GameObject and reuses its widgets, so UpdateData on
		// either component redraws the same ball.
		PvEHeroBall pvEHeroBall = src.gameObject.AddComponent<PvEHeroBall>();
		pvEHeroBall.m_HeroBallBtn = src.m_HeroBallBtn;
		pvEHeroBall.m_Rank = src.m_Rank;
		pvEHeroBall.m_Face = src.m_Face;
		pvEHeroBall.m_Mask = src.m_Mask;
		pvEHeroBall.m_HeroHpBar = src.m_HeroHpBar;
		pvEHeroBall.m_HeroLv = src.m_HeroLv;
		pvEHeroBall.m_HeroHp = src.m_HeroHp;
		pvEHeroBall.m_HeroStatus = src.m_HeroStatus;
		pvEHeroBall.m_EffectObj = src.m_EffectObj;
		pvEHeroBall.m_DefeatMarkObj = src.m_DefeatMarkObj;
		pvEHeroBall.m_heroData = src.m_heroData;
		// Reading src through the property fills src's cache from its record if that cache was
		// still empty.
		pvEHeroBall.m_HeroData = src.m_HeroData;
		pvEHeroBall.m_DeathPic = src.m_DeathPic;

		pvEHeroBall.m_HeroDBData = heroDBData;
		pvEHeroBall.m_Center = localPos;

		pvEHeroBall.m_SelectHero = func;

		pvEHeroBall.m_viewStatus = viewStatus;

		return pvEHeroBall;
	}

	public void UpdateData()
	{
		ProtoHero aProtoHero = new ProtoHero(m_HeroDBData);

		if (aProtoHero == null)
		{
			return;
		}
		// Stores the cache that SetFaceEffect reads directly, so this must come before that call.
		m_HeroData = aProtoHero.XmlData;
		
		m_Face.SetIconEx(aProtoHero.XmlData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, true);
		m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), aProtoHero.nLevel);
		m_Rank.spriteName = _HERODATA_.GetPicName(aProtoHero.XmlData.cRank, GData.GetCountryString());
		m_Mask.spriteName = TransData.AttribBallName(aProtoHero.XmlData.cAttrib);
		// iPvE_HP of 0 means defeated, -1 is shown as full HP, and any other value is the current
		// HP.
		if (m_HeroDBData.iPvE_HP == 0)
		{
			m_HeroHpBar.gameObject.SetActive(false);
			m_DefeatMarkObj.SetActive(true);
			m_HeroHp.text = string.Format("{0}/{1}",0, aProtoHero.nHPMax);
		}
		else if (m_HeroDBData.iPvE_HP == -1)
		{
			m_HeroHpBar.gameObject.SetActive(true);
			// A width of 154 is the full bar.
			m_HeroHpBar.gameObject.transform.localScale = new Vector3(154, m_HeroHpBar.gameObject.transform.localScale.y, m_HeroHpBar.gameObject.transform.localScale.z);

			m_DefeatMarkObj.SetActive(false);
			m_HeroHp.text = string.Format("{0}/{1}", aProtoHero.nHPMax, aProtoHero.nHPMax);
		}
		else
		{
			m_HeroHpBar.gameObject.SetActive(true);
			// Bar width scales from the full 154; for example, 50 HP out of 200 gives 154*50/200,
			// a quarter of the full width.
			m_HeroHpBar.gameObject.transform.localScale = new Vector3(154 * m_HeroDBData.iPvE_HP / aProtoHero.nHPMax, m_HeroHpBar.gameObject.transform.localScale.y, m_HeroHpBar.gameObject.transform.localScale.z);

			m_DefeatMarkObj.SetActive(false);
			m_HeroHp.text = string.Format("{0}/{1}", m_HeroDBData.iPvE_HP, aProtoHero.nHPMax);
		}

		// Uses the view status given to Create or Clone.
		switch (m_viewStatus)
		{
			case ViewStatus.ATK:
				m_HeroStatus.text = _STRINGDATA_.GetString(106) + " " + aProtoHero.nATK;
				break;
			case ViewStatus.DEF:
				m_HeroStatus.text = _STRINGDATA_.GetString(107) + " " + aProtoHero.nDEF;
				break;
			default:
				m_HeroStatus.text = string.Empty;
				break;
		}

		SetFaceEffect();

        
		// Replacing onClick keeps repeated UpdateData calls from stacking handlers.
		UIEventListener.Get(m_HeroBallBtn).onClick = ToSelectHero;
	}

	void SetFaceEffect()
	{
		// Every effect is switched off first, so a redrawn ball shows only the effects of its
		// current rank.
		foreach (GameObject effectObj in m_EffectObj)
		{
			effectObj.SetActive(false);
		}

		_HERODATA_ aHeroData = m_heroData;

		// Ranks 1, 2 and any rank not listed show no effect. Rank 10 needs m_EffectObj to hold at
		// least 17 entries, because it reaches index 16.
		switch (aHeroData.cRank)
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
				// At rank 10 the rank variant decides the effects; a variant not listed here
				// leaves them all off.
				switch (aHeroData.cRankType)
				{
					case (byte)TRANSFORM_RANK_VARIA.NORMAL:
						m_EffectObj[2].SetActive(true);
						m_EffectObj[5].SetActive(true);
						m_EffectObj[14].SetActive(true);
						break;
					case (byte)TRANSFORM_RANK_VARIA.DEITY:
						m_EffectObj[14].SetActive(true);
						m_EffectObj[15].SetActive(true);
						break;
					case (byte)TRANSFORM_RANK_VARIA.HARD:
						m_EffectObj[14].SetActive(true);
						m_EffectObj[16].SetActive(true);
						break;
				}
				break;
		}
	}
}
