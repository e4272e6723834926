/*
 * Plays a scripted dodge scene: a hero runs back and forth while darts fly past, then either jumps
 * clear and sets off fireworks or gets hit. setData shows the window, stores the success flag and
 * the callback, and puts the hero on stage. If that works, the state moves from WAIT through READY
 * to ACTIVE, and Update's per-frame call to Move turns ACTIVE into PLAY and starts the
 * GetActionScript coroutine once. That coroutine times the scene with waits and starts SetObjWalk
 * and SetObjJump coroutines to move the hero and the darts; AddDart clones each dart from a
 * template. At the end it plays a win or lose voice and invokes the callback.
 */
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData.Dummy;

/// <summary>
/// 回避演出畫面
/// </summary>
public class AvoidanceAnimeWnd : GeneralWnd<AvoidanceAnimeWnd>
{			
	/// <summary>
	/// State of the scene: WAIT until setData succeeds, READY and then ACTIVE inside setData, and
	/// PLAY once Move has started the script; nothing in this class moves it back to WAIT.
	/// </summary>
	private enum ACTION_TYPE
	{			
		TYPE_WAIT,    // 等待
		TYPE_READY,   // 準備
		TYPE_ACTIVE,
		TYPE_STOP,
		TYPE_PLAY,
	};
	
	/// <summary>
	/// Downward acceleration in local UI units per second squared, used only by SetObjJump's
	/// parabola.
	/// </summary>
	private const float fGravity = -4900;		// 跳躍重力    

	//***** Object ***
	public UISprite m_Background;        
	public MapHeroObj m_CharUnit;							// MapHeroObj
	
	public GameObject m_EffectBase;				// 煙火母體
	public GameObject m_DartsFrame;				// 飛鏢母體
	public GameObject m_DartsHitFrame;				// 命中母體
	public GameObject m_HitFrame;				// 命中角色母體
	public GameObject m_TalkFrame;				// 談話母體
	//*******************

	private bool m_bShow = false;        
	private DB_HERO_DATA m_DBHeroData;		// 角色資料
	private ProtoHero m_ProtoHeroData;		// 角色資料
	
	/// <summary>
	/// When true, Move still moves the state to PLAY but starts no coroutine, so the scene never
	/// plays and the callback is never invoked.
	/// </summary>
	private bool m_bControlTest = false;				// 速度控制測試參數
	/// <summary>
	/// Picks the ending branch in GetActionScript and the voice in PlayReportVoice.
	/// </summary>
	bool bSuccess = false;								// 迴避成功與否
	private ACTION_TYPE eAction = ACTION_TYPE.TYPE_WAIT;// 行為狀態

	private float fOriginBGX = 0f;
	private float fOriginBGWidth = 0f;     // 背景寬度
	
	public int Wnd_Width = 720;  // 視窗寬度
	
	System.Action CallBackFunction = null;
	
	List<LikeAbilityAnnPicObj> m_LikeAbilityAnnPicObjList = new List<LikeAbilityAnnPicObj>();
    List<UIPanel> m_CharaPanelList = new List<UIPanel>();
    List<Vector3> m_ObjStartPos = new List<Vector3>();
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polling here is what turns an ACTIVE state set by setData into a running script.
		Move();
	}
	
	//**********************************************************************	
	#region Func
	void CloseWnd()
	{
		DestroyWnd();
	}
		
	public void setData(DB_HERO_DATA dbHeroData, bool Success, System.Action Callback = null)
	{
		ObjShow(true);
		
		// Stored before the hero check, so a failed setData still replaces any earlier callback,
		// but that callback is never called.
		CallBackFunction = Callback;
		bSuccess = Success;
		
		// On null hero data the window stays shown, eAction stays WAIT, and no animation or
		// callback follows.
		if (!setHeroData(dbHeroData))
		return;
		
		// READY has to be set first because StartMove only advances from READY to ACTIVE.
		eAction = ACTION_TYPE.TYPE_READY;
        StartMove();
    }
	
	private bool setHeroData(DB_HERO_DATA dbHeroData)
	{
		// 取得角色資料
		if (dbHeroData != null)
		{
			m_DBHeroData = dbHeroData;
	        m_ProtoHeroData = new ProtoHero(m_DBHeroData);
		}
		else
		{
			return false;
		}

		// 顯示有角色
		if(m_ProtoHeroData == null)
			return false;
		
		// Opening pose: the hero is placed with the amaze and sweat marks both visible until the
		// script's first step hides them.
		m_CharUnit.SetHero(m_DBHeroData, m_ProtoHeroData, false);
		m_CharUnit.ShowAmaze(true);
		m_CharUnit.ShowSweat(true);
		return true ;
	}
	
    /// <summary>
    /// 物件移動開始
    /// </summary>
    void StartMove()
    {
        // Guard means a second call while the scene is already ACTIVE or PLAY does nothing.
        if(eAction == ACTION_TYPE.TYPE_READY)
            eAction = ACTION_TYPE.TYPE_ACTIVE;
    }
    #endregion
	
    public void ObjShow()
    {
        // Toggles based on the last value recorded in m_bShow, not on the GameObject's actual
        // active state.
        ObjShow(!m_bShow);
    }

    public void ObjShow(bool bShow)
    {
		m_bShow = bShow;

        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
        else
        {
            // SetActive is only called when the state really changes.
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }
	
	void Move()
	{            
		if(eAction == ACTION_TYPE.TYPE_ACTIVE)
		{
			// Switching to PLAY before starting the coroutine keeps later Update calls from
			// starting the script again.
			eAction = ACTION_TYPE.TYPE_PLAY;
			
			if(!m_bControlTest)
				StartCoroutine(GetActionScript());
		}	
	}
	
	IEnumerator GetActionScript()
	{
		// Each dart is set by two offsets: one from the dart template's position to its spawn
		// point, and one from the spawn point to where it stops after 0.4 s.
		Vector3 vDartOffset = Vector3.zero;
		Vector3 vTargetOffset = Vector3.zero;
		
		yield return new WaitForSeconds(0.1f);
		m_CharUnit.ShowAmaze(false);
		m_CharUnit.ShowSweat(false);
		
		yield return new WaitForSeconds(0.1f);
		m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);
		m_CharUnit.ShowSweat(true);
		// The walk runs in parallel while the darts below are fired in the same frame.
		StartCoroutine(this.SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.5f, new Vector3(-210, 10), null));
		
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		// First dart spawns 80 right and 150 below the template and flies up 90 (−60 + 150).
		vDartOffset.x += 80;
		vDartOffset.y -= 150;
		vTargetOffset.y -= 60;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);
		
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		// Second dart spawns 120 left and 100 above the template and flies up 60.
		vDartOffset.x -= 120;
		vDartOffset.y += 100;
		vTargetOffset.y += 60;
		
		AddDart(vDartOffset, vTargetOffset);
		
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		// Most later darts use this pattern: spawn 150 below the template at some x offset and fly
		// up 190 (40 + 150).
		vDartOffset.x -= 24;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);

		yield return new WaitForSeconds(0.7f);
		m_CharUnit.SetFaceto(MapHeroObj.HERO_Faceto.FACETO_RIGHT);
		m_CharUnit.ShowSweat(true);
		// Turns to face right and runs to x 355 over 0.5 s while two more darts follow.
		StartCoroutine(this.SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.5f, new Vector3(355, 10), null));
		
		yield return new WaitForSeconds(0.1f);
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		vDartOffset.x -= 243;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);
		
		yield return new WaitForSeconds(0.1f);
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		vDartOffset.x -= 74;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);
		
		yield return new WaitForSeconds(0.5f);
		m_CharUnit.SetFaceto(MapHeroObj.HERO_Faceto.FACETO_LEFT);
		m_CharUnit.ShowSweat(true);
		// Runs back left to x −255 for the last pass of darts.
		StartCoroutine(this.SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.5f, new Vector3(-255, 10), null));

		yield return new WaitForSeconds(0.2f);
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		vDartOffset.x -= 149;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);
		
		yield return new WaitForSeconds(0.1f);
		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		vDartOffset.x += 210;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;
		
		AddDart(vDartOffset, vTargetOffset);

		vDartOffset = Vector3.zero;
		vTargetOffset = Vector3.zero;
		vDartOffset.x -= 173;
		vDartOffset.y -= 150;
		vTargetOffset.y += 40;
		vTargetOffset.y += 150;

		AddDart(vDartOffset, vTargetOffset);

		// 最後一支後面兩支飛鏢飛的案了
		yield return new WaitForSeconds(0.4f);
		// Stops the hero facing right with only the amaze mark showing before the outcome is
		// shown.
		m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT);
		m_CharUnit.SetFaceto(MapHeroObj.HERO_Faceto.FACETO_RIGHT);
		m_CharUnit.ShowSweat(false);
		m_CharUnit.ShowAmaze(true);
		
		if (bSuccess)
		{
			yield return new WaitForSeconds(0.2f);
			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 149;
			vDartOffset.y -= 150;
			vTargetOffset.y += 40;
			vTargetOffset.y += 150;
			
			AddDart(vDartOffset, vTargetOffset);
			
			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 283;
			vDartOffset.y -= 150;
			vTargetOffset.y += 40;
			vTargetOffset.y += 150;
			
			AddDart(vDartOffset, vTargetOffset);

			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 173;
			vDartOffset.y += 29;
			vTargetOffset.y += 40;

			AddDart(vDartOffset, vTargetOffset);
			
			yield return new WaitForSeconds(0.1f);
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);
			m_CharUnit.ShowSweat(true);
		
			// 0.7 s jump to (85, 10); the following 1 s wait covers the whole jump before the cast
			// pose.
			StartCoroutine(this.SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.7f, new Vector3(85, 10, 0), null));
			m_CharUnit.ShowAmaze(false);
			
			yield return new WaitForSeconds(1f);
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_CAST);
			m_CharUnit.ShowSweat(false);
			m_CharUnit.ShowAmaze(true);
			
			yield return new WaitForSeconds(0.2f);
			// The fireworks coroutine runs for 0.6 s, and the 0.6 s wait after it keeps the voice
			// and callback until that window has passed.
			StartCoroutine(SetFireWorks(m_EffectBase, 0.6f));
			
			yield return new WaitForSeconds(0.6f);
			PlayReportVoice(bSuccess);
			if (CallBackFunction != null)
				CallBackFunction();
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 149;
			vDartOffset.y -= 150;
			vTargetOffset.y -= 5;
			vTargetOffset.y += 150;
			
			// With bHit true, these two darts end as hit effects instead of simply vanishing.
			AddDart(vDartOffset, vTargetOffset, true);
			
			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 173;
			vDartOffset.y += 29;
			vTargetOffset.y += 40;

			AddDart(vDartOffset, vTargetOffset, true);
			
			vDartOffset = Vector3.zero;
			vTargetOffset = Vector3.zero;
			vDartOffset.x -= 283;
			vDartOffset.y -= 150;
			vTargetOffset.y += 40;
			vTargetOffset.y += 150;
			
			AddDart(vDartOffset, vTargetOffset);
			
			yield return new WaitForSeconds(0.1f);
			// A short 0.28 s dash to x −120; after the 0.3 s wait the hero is already there when
			// the hurt pose starts.
			StartCoroutine(this.SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.28f, new Vector3(-120, 10), null));

			m_CharUnit.ShowAmaze(false);
			yield return new WaitForSeconds(0.3f);
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT);
			m_CharUnit.ShowSweat(true);
			m_HitFrame.SetActive(true);
			GData.soundManager.PlaySound("battle_flash03", "ResDATA/SOUND");
			
			yield return new WaitForSeconds(0.6f);
			PlayReportVoice(bSuccess);
			if (CallBackFunction != null)
				CallBackFunction();
		}
	}
	
    // 物件移動
    IEnumerator SetObjJump<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, System.Action<T> Callback = null, T Parameter = default(T))
    {
        // Moves x linearly and y along a parabola under fGravity, so that the object lands on tPos
        // exactly when fDisplayTime has passed.
        float fStartJumpTime = 0;
        Vector3 vPositionS = ObjectTransform.localPosition;
        // The target keeps the object's current z, whatever z the caller passed.
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;
        fStartJumpTime = Time.time;

        float fEndJumpTime = fStartJumpTime + fDisplayTime;
        float fObjJumpSpeed;

        // Start speed solves y(T) = target: v = (Δy − gT²/2)/T. For Δy = 0 and T = 0.7, gT²/2 =
        // −1200.5, so v = 1715, peaking about 300 units up at 0.35 s.
        if (fDisplayTime > 0)
            fObjJumpSpeed = (vPositionE.y - vPositionS.y - fGravity * Mathf.Pow(fDisplayTime, 2) / 2) / fDisplayTime;
        else
            fObjJumpSpeed = vPositionE.y - vPositionS.y;        
        
        while (fEndJumpTime > Time.time)
        {
            float fPassTime = Time.time - fStartJumpTime;
            float fDelta = (fPassTime) / (fEndJumpTime - fStartJumpTime);
            float fTarX = (vPositionE.x - vPositionS.x) * fDelta + vPositionS.x;
            float fTarY = fObjJumpSpeed * fPassTime + fGravity * Mathf.Pow(fPassTime, 2) / 2 + vPositionS.y;
            
            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);
            yield return new WaitForFixedUpdate();
        }

        // The loop stops on the last step before the end time, so this final snap is what puts the
        // object exactly on the target.
        ObjectTransform.localPosition = vPositionE;

        if (Callback != null)
            Callback(Parameter);
    }
			
    // 物件移動
    IEnumerator SetObjWalk<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, System.Action<T> Callback = null, T Parameter = default(T))
    {
        // Linear move in both axes; y uses a speed times elapsed time, which gives the same result
        // as interpolating y.
        float fStartTime = 0;
        Vector3 vPositionS = ObjectTransform.localPosition;
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;
        fStartTime = Time.time;

        float fEndTime = fStartTime + fDisplayTime;
        float fObjSpeed;

        if (fDisplayTime > 0)
            fObjSpeed = (vPositionE.y - vPositionS.y) / fDisplayTime;
        else
            fObjSpeed = vPositionE.y - vPositionS.y;        
        
        while (fEndTime > Time.time)
        {
            float fPassTime = Time.time - fStartTime;
            float fDelta = (fPassTime) / (fEndTime - fStartTime);
            float fTarX = (vPositionE.x - vPositionS.x) * fDelta + vPositionS.x;
            float fTarY = fObjSpeed * fPassTime + vPositionS.y;
            
            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);
            yield return new WaitForFixedUpdate();
        }

        // Snaps to the exact target after the last step, then passes Parameter to the callback,
        // which lets AddDart get its dart back.
        ObjectTransform.localPosition = vPositionE;

        if (Callback != null)
            Callback(Parameter);
    }
         
    // 物件建立
    GameObject CreateClone(GameObject Sample, Transform tParent, Vector3 vPosition = default(Vector3))
    {
    	// A zero position is replaced with the parent's localPosition, so this argument cannot
    	// place a clone at exactly zero.
    	if(vPosition == default(Vector3))		// default(Vector3)就等於Vector3.zero
    		vPosition = tParent.gameObject.transform.localPosition;
    	
        // Instantiates at the origin with the sample's local rotation, then reparents the clone
        // and sets its local position.
        GameObject obj = (GameObject)Instantiate(Sample, Vector3.zero, Sample.gameObject.transform.localRotation);
        obj.gameObject.transform.parent = tParent;
        obj.gameObject.transform.localPosition = vPosition;
        obj.gameObject.SetActive(true);

        return obj;
    }

    // 物件刪除
    void DestroyClone(GameObject tObject)
    {
        if (tObject != null)
            Destroy(tObject);
    }

	// 新增動畫特效
    GameObject AddParticle(string ParticleName, Transform parent, Vector3 tPos = default(Vector3))
    {
        // The loader may return null; in that case nothing is set up and null is returned.
        GameObject Particle = GData.dataLoadManager.LoadParticleObject(ParticleName);

        if (Particle != null)
        {
			Particle.gameObject.transform.parent = parent;
            Particle.gameObject.transform.localPosition= tPos;
			
			Animator animator = Particle.GetComponent<Animator>();

            // The Animator is enabled only if the loaded particle has one.
            if (animator != null)
                animator.enabled = true;

            Particle.gameObject.SetActive(true);
        }
        
        return Particle;
    }

	// 射飛鏢
    void AddDart(Vector3 vDartPosChange, Vector3 vTargetPosChange, bool bHit = false)
    {
    	// Each dart is a clone of the template and a sibling of it, so both offsets are in the
    	// template parent's local space.
    	Vector3 vDartPos = m_DartsFrame.gameObject.transform.localPosition;
    	vDartPos += vDartPosChange;
    	
    	GameObject dDarts = CreateClone(m_DartsFrame, m_DartsFrame.gameObject.transform.parent, vDartPos);
    	dDarts.gameObject.SetActive(true);
    	
    	GData.soundManager.PlaySound("battle_arrow01", "ResDATA/SOUND");
    	
    	vDartPos += vTargetPosChange;
    	
    	if(bHit)
    	{
    		// On arrival the callback gets the dart back as its parameter and swaps it for a hit
    		// effect.
    		StartCoroutine(this.SetObjWalk(dDarts.transform, 0.4f, vDartPos, (x) =>
	        {
       			DartHit(x);
	        },dDarts));
    	}
    	else
    	{
    		// Missed darts are destroyed when they reach their end point.
    		StartCoroutine(this.SetObjWalk(dDarts.transform, 0.4f, vDartPos, (x) =>
	        {
       			DestroyClone(x);
	        },dDarts));
    	}
    }
    
    // 命中特效
    void DartHit(GameObject gSample)
    {
    	// The hit effect takes the dart's position, parent and scale, and then the dart itself is
    	// removed.
    	GameObject hitEffect = CreateClone(m_DartsHitFrame, gSample.gameObject.transform.parent, gSample.gameObject.transform.localPosition);
    	hitEffect.gameObject.transform.localScale = gSample.gameObject.transform.localScale;
    	hitEffect.gameObject.SetActive(true);
    	
    	DestroyClone(gSample);
    }
    
    // 放煙火
    IEnumerator SetFireWorks(GameObject tragetObj, float fPassTime = 0.6f)
    {
    	Vector3 vFirePos = Vector3.zero;
    	string sFireName = string.Empty;
    	int nFire = 0;

        float fStartTime = Time.time;
        float fEndTime = fStartTime + fPassTime;
    	
    	// Ends after fPassTime seconds or after 6 fireworks (nFire 0 to 5), whichever comes first.
    	while(fEndTime > Time.time && nFire <= 5)
    	{
	    	// The first two steps always fire. After that, each fixed-update step fires with a 24
	    	// % chance, because the integer Range gives 0–99 and only 76–99 pass.
	    	if(Random.Range(0, 100) > 75 || nFire < 2)
	    	{
		    	// The integer Range already returns 0–2, so the modulo and the default case never
		    	// change the choice among the three particle names.
		    	switch (Random.Range(0, 3)%3)
				{
					case 0:
						sFireName = "3000";
						break;
					case 1:
						sFireName = "3000a";
						break;
					case 2:
						sFireName = "3000b";
						break;
					default:
						sFireName = "3000";
						break;
				}
				
				nFire++;
		    	vFirePos.x = Random.Range(-360, 360);
		    	vFirePos.y = Random.Range(-300, 0);
		    	// Integer range 25–174 divided by 100 gives a scale from 0.25 to 1.74.
		    	float fScale = Random.Range(25, 175)/100f;
		    	
		    	GameObject gFireworks = AddParticle(sFireName, tragetObj.gameObject.transform);
		    	gFireworks.gameObject.transform.localPosition = vFirePos;
		    	gFireworks.gameObject.transform.localScale = new Vector3(fScale, fScale, 1f);
		        ParticleScaler.AddParticleScaler(gFireworks);

                GData.soundManager.PlaySound("battle_firework02", "ResDATA/SOUND");
		    }

            yield return new WaitForFixedUpdate();
	    }
    }
    
    void PlayReportVoice(bool bWIn)
    {
        // Stays null when the hero has no record or the table has no entry, and then no voice is
        // played.
        _HERODATA_ pHeroData = null;

        // 需先清空無讀取HeroID時會讀到預設ID的情形
        if (m_CharUnit.m_dbHeroData != null)
            pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CharUnit.m_dbHeroData.uXID);
        
        if (pHeroData != null)
        {
        	string voiceID = string.Empty;
        	
            if (bWIn)
            {
				// One of three win voice IDs is chosen at random; the default case falls back to
				// the first one.
				switch (Utility.GetRandomInt(1, 3))
				{
					case 1:
						 voiceID = "Swin01";
						break;
					case 2:
						 voiceID = "Nwin01";
						break;
					case 3:
						 voiceID = "Win01";
						break;
					default:
						 voiceID = "Swin01";
						break;
				}
            }
            else
            {
                voiceID = "Lose01";
			}

            // The voice is looked up under the hero's picture ID from the table entry, not under
            // its hero ID.
            GData.soundManager.PlayVoice(voiceID, pHeroData.uPicid.ToString(), true);
		}
    }
}
