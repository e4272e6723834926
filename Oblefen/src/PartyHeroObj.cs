/*
 * Shows one party slot card with the hero's portrait, rank and attribute icons, level, name and
 * cost, plus four dimmed resist icons, and turns presses and drags on its event button into party
 * actions. Create fills the card from hero data and Empty blanks it; both shrink it to 0.8 and add
 * the resist icons once. A press held 0.3 seconds outside the tutorial shows the hero tip. A
 * shorter press without a drag asks PartyWnd's party object to act on the slot named by this
 * GameObject, and a drag makes the portrait follow the pointer until release snaps it back. Drops
 * on the card are forwarded to the same party object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System;

public class PartyHeroObj : MonoBehaviour
{
    public UISprite m_HeroPic;
    public UISprite m_HeroRank;
    public UISprite m_HeroJob;
    public UILabel m_HeroLv;
    public UILabel m_HeroName;
    public UILabel m_HeroCost;
    /// <summary>
    /// 角色回復靈魂點
    /// </summary>
    public UILabel m_HeroRecoSoulPoint;
    public UIGrid m_HeroBuffArea;
    public GameObject m_EventBtn,m_FriendMark,m_StatusObjs;
    public DB_HERO_DATA m_HeroDBData;
    public CTeamPos m_ActPos;
    public delegate void ShowHeroTip(DB_HERO_DATA HeroDBData);
    public ShowHeroTip m_ShowHeroTip;
    public UIEventListener.VectorDelegate m_ChangePage;
    /// <summary>
    /// Portrait rest position, recorded by SetHeroIcon and restored on release.
    /// </summary>
    Vector3 PicPos;
    /// <summary>
    /// A drag clears the press flag and sets the drag flag, so a press that turns into a drag is
    /// neither a long press nor a click.
    /// </summary>
    bool m_bDragState, m_bPressState;
    public int m_RecoSoulPoint = 0;
    
    public Dictionary<_BUFFDATA_.BuffType, GameObject> m_BuffPicDic = new Dictionary<_BUFFDATA_.BuffType, GameObject>();
    public List<CSkill> m_LinkSkills = new List<CSkill>();

    void Start()
    {
        UIEventListener.Get(m_EventBtn).onPress += OnPressEvt;
        UIEventListener.Get(m_EventBtn).onDrag += OnDragEvt;
        UIEventListener.Get(m_EventBtn).onDrop += DropPartyUI;
    }

    public void DropPartyUI(GameObject go, GameObject dragged)
    {
        // Drops on this card go to the party object when one exists.
        if (PartyWnd.m_Self.m_PartyObj != null)
            PartyWnd.m_Self.m_PartyObj.DropPartyUI(go, dragged);
    }

    void OnDragEvt(GameObject go, Vector2 delta)
    {
        m_bPressState = false;
        m_bDragState = true;
        if(m_HeroPic != null)
            m_HeroPic.gameObject.SetActive(true);
        // Shows the portrait and makes it follow the pointer until the press ends.
        StartCoroutine("MomoHeadAni");
    }

    void OnPressEvt(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state)
        {
            m_bDragState = false;
            // Stops every coroutine on this card, including a follow animation left from a drag,
            // before timing the new press.
            StopAllCoroutines();
            StartCoroutine("OnPressEvtCo");
        }
        else
        {
            // Release snaps the portrait back and stops the follow animation; OnPressEvtCo ends on
            // its own once m_bPressState is false.
            if (m_HeroPic != null)
                m_HeroPic.transform.localPosition = PicPos;
            StopCoroutine("MomoHeadAni");
        }
    }

    IEnumerator OnPressEvtCo()
    {
        float fStartTime = Time.realtimeSinceStartup;
        // In the tutorial the long-press wait is skipped, and the press goes straight to the click
        // handling below.
        if (NewHandWnd.m_Self == null)
        {
            while (m_bPressState)
            {
                // Real time keeps the 0.3 second threshold independent of time scale; reaching it
                // shows the tip and skips the click.
                if (Time.realtimeSinceStartup - fStartTime >= 0.3f)
                {
                    ShowTip(null);
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached after a release within 0.3 seconds, or at once in the tutorial; a drag during
        // the press cancels the click.
        if (!m_bDragState)
        {
            // A friend slot holding a hero runs the back action; otherwise the party object edits
            // the slot whose index is this GameObject's name, so the name must parse as a byte,
            // e.g. "2" is slot 2.
            if (m_FriendMark.activeInHierarchy)
            {
                if (m_HeroDBData != null)
                {
                    BackKeys.self.PlayBack(null);
                }
                else
                {
                    if (PartyWnd.m_Self.m_PartyObj != null)
                        PartyWnd.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
                }
            }
            else
            {
                if (PartyWnd.m_Self.m_PartyObj != null)
                    PartyWnd.m_Self.m_PartyObj.OnClickEditObj(Convert.ToByte(gameObject.name));
            }
        }

    }

    IEnumerator MomoHeadAni()
    {
        // Maps pointer pixels into a 720 by 1280 space centred on 0: on a 1080-wide screen, x 540
        // gives 540 * 720 / 1080 - 360 = 0. The result is set as world position, keeping the
        // portrait's z.
        float Xrate = 720.0f / Screen.width;
        float Yrate = 1280.0f / Screen.height;

        
        float fNewPosX = 0;
        float fNewPosY = 0;

        Vector3 pressPos = new Vector3(0, 0, 0);
        while (true)
        {
            pressPos = Input.mousePosition;
            fNewPosX = pressPos.x * Xrate - 360;
            fNewPosY = pressPos.y * Yrate - 640;
            m_HeroPic.transform.position = new Vector3(fNewPosX, fNewPosY, m_HeroPic.transform.position.z);

            // Loops every frame until stopped by name or by StopAllCoroutines.
            yield return null;
        }

    }

    public void SetData(DB_HERO_DATA HeroDBData)
    {
        // Null data blanks the card through SetEmpty.
        if (HeroDBData == null)
        {
            SetEmpty();
            return;
        }
        m_HeroDBData = HeroDBData;
        ProtoHero m_ProtoHero = new ProtoHero(m_HeroDBData);
        
        // String-table entry 179 is the format for the level text.
        m_HeroLv.text = String.Format(_STRINGDATA_.GetString(179), m_ProtoHero.nLevel);
        m_HeroName.text = m_ProtoHero.XmlData.pName;

        m_HeroCost.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_COST_TEXT) + ":" + m_ProtoHero.XmlData.uCost;

        // SetHeroIcon gets the ProtoHero as its argument and positions the portrait once the icon
        // is set.
        m_HeroPic.LoadAndSetIconEx(m_ProtoHero.GroupData.uSDPicID + "w-00", m_ProtoHero.GroupData.pPicPath, "ResDATA/MERC_PIC/" + m_ProtoHero.GroupData.pPicPath + "/", SetHeroIcon, m_ProtoHero, false, true);
        
        // The rank icon atlas depends on the country.
        if (GData.CheckCountry_TI())
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(m_ProtoHero.XmlData.cRank, GData.GetCountryString()), "uiHeroBall");
        }
        else
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(m_ProtoHero.XmlData.cRank, GData.GetCountryString()), "ui_common01");
        }
        // Attributes other than blue, red and green leave the job icon unchanged.
        switch (m_ProtoHero.XmlData.cAttrib)
        {
            case (int)MONSTERATTRIB.MA_BLUE://藍色
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
            case (int)MONSTERATTRIB.MA_RED://紅色
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case (int)MONSTERATTRIB.MA_GREEN://綠色
                m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            default:
                break;
        }
    }

    void SetHeroIcon(System.Object obj)
    {
        ProtoHero m_ProtoHero = obj as ProtoHero;
        if (m_ProtoHero != null)
        {
            m_HeroPic.SetIconEx(m_ProtoHero.GroupData.uSDPicID + "w-00", m_ProtoHero.GroupData.pPicPath, "ResDATA/MERC_PIC/" + m_ProtoHero.GroupData.pPicPath + "/", true);
            // The portrait sits at x 15, y -64 minus the group's nOffsetY, e.g. offset 10 gives y
            // -74; this becomes PicPos for the release snap-back.
            m_HeroPic.transform.localPosition = new Vector3(15, -64 + -(float)m_ProtoHero.GroupData.nOffsetY, m_HeroPic.transform.localPosition.z);
            PicPos = m_HeroPic.transform.localPosition;
        }
    }

    public static PartyHeroObj Create(Transform Parent, Vector3 Pos, string pName , DB_HERO_DATA HeroDBData, ShowHeroTip ShowHeroTip, UIEventListener.VectorDelegate ChangePage, CTeamPos teamPos, bool bDisplay, bool bFriend = false)
    {
        PartyHeroObj heroObj = (GData.dataLoadManager.LoadObject("PartyHeroObj", "ResGUI/BattleWnd/")).GetComponent<PartyHeroObj>();
        heroObj.transform.parent = Parent;
        heroObj.transform.localPosition = Pos;

        heroObj.name = pName;
        // Scales only x and y to 0.8.
        heroObj.gameObject.transform.localScale = new Vector3( heroObj.gameObject.transform.localScale.x * 0.8f, heroObj.gameObject.transform.localScale.y * 0.8f, heroObj.gameObject.transform.localScale.z);
       
        NGUITools.SetActive(heroObj.gameObject, true);
        heroObj.m_ShowHeroTip = ShowHeroTip;
        heroObj.m_ChangePage = ChangePage;
        heroObj.m_ActPos = teamPos;
        heroObj.SetData(HeroDBData);
        // The friend mark is set last, so bFriend decides it even when SetEmpty has hidden it.
        heroObj.m_FriendMark.SetActive(bFriend);
        heroObj.m_StatusObjs.SetActive(bDisplay);

        //CreateBuff
        heroObj.SetBuffPic();
        return heroObj;
    }

    /// <summary>
    /// Same setup as Create for a slot with no hero; no page-change callback is stored.
    /// </summary>
    public static PartyHeroObj Empty(Transform Parent, Vector3 Pos, string pName,
        ShowHeroTip ShowHeroTip, CTeamPos teamPos, bool bDisplay, bool bFriend = false)
    {
        PartyHeroObj heroObj = (GData.dataLoadManager.LoadObject("PartyHeroObj", "ResGUI/BattleWnd/")).GetComponent<PartyHeroObj>();
        heroObj.transform.parent = Parent;
        heroObj.transform.localPosition = Pos;

        heroObj.name = pName;
        heroObj.gameObject.transform.localScale = new Vector3(heroObj.gameObject.transform.localScale.x * 0.8f, heroObj.gameObject.transform.localScale.y * 0.8f, heroObj.gameObject.transform.localScale.z);
        
        NGUITools.SetActive(heroObj.gameObject, true);
        heroObj.m_ShowHeroTip = ShowHeroTip;
        heroObj.m_ActPos = teamPos;
        heroObj.SetEmpty();
        heroObj.m_FriendMark.SetActive(bFriend);
        heroObj.m_StatusObjs.SetActive(bDisplay);

        //CreateBuff
        heroObj.SetBuffPic();
        return heroObj;
    }
    public void SetEmpty()
    {
        m_HeroDBData = null;
        m_HeroPic.spriteName = string.Empty;
        m_HeroPic.atlasName = string.Empty;
        m_HeroRank.spriteName = string.Empty;
        m_HeroRank.atlasName = string.Empty;
        m_HeroJob.spriteName = string.Empty;
        m_HeroJob.atlasName = string.Empty;
        m_HeroLv.text = string.Empty;
        m_HeroName.text = string.Empty;
        m_HeroCost.text = string.Empty;
        m_HeroRecoSoulPoint.text = string.Empty;
        // The event collider stays on, so an empty slot can still be pressed to edit it.
        m_EventBtn.GetComponent<BoxCollider>().enabled = true;
        m_FriendMark.SetActive(false);
    }
    void ShowTip(GameObject Obj)
    {
        // Does nothing for an empty slot.
        if (m_ShowHeroTip != null && m_HeroDBData != null)
            m_ShowHeroTip(m_HeroDBData);

    }

    void ChangePage(Vector2 delta)
    {
        // Forwards page changes only while the card is enabled and active.
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if (m_ChangePage != null)
                m_ChangePage(gameObject, delta);
        }
    }

    /// <summary>
    /// Adds four resist icons under the buff grid, each dimmed by Color.Lerp(white, black, 0.7),
    /// which gives (0.3, 0.3, 0.3, 1). Dictionary.Add throws on a repeated key, so this may run
    /// only once per card, as Create and Empty do.
    /// </summary>
    public void SetBuffPic()
    {
        //3_反震碎 AntiSpin
        GameObject ResistDizzy = new GameObject();
        ResistDizzy.transform.parent = m_HeroBuffArea.transform;
        ResistDizzy.transform.localPosition = Vector3.zero;

        UISprite ResistDizzySP = ResistDizzy.AddComponent<UISprite>();
        ResistDizzy.name = "3_RESIST_DIZZY";
        ResistDizzySP.LoadAndSetIconExbyAtlas("AntiSpin", "ui_common01");
        ResistDizzySP.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_DIZZY, ResistDizzy);

        //4_反石化 AntiStone
        GameObject ResistStone = new GameObject();
        ResistStone.transform.parent = m_HeroBuffArea.transform;
        ResistStone.transform.localPosition = Vector3.zero;

        UISprite ResistStoneSP = ResistStone.AddComponent<UISprite>();
        ResistStone.name = "4_RESIST_STONE";
        ResistStoneSP.LoadAndSetIconExbyAtlas("AntiStone", "ui_common01");
        ResistStoneSP.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_STONE, ResistStone);

        //5_反封印 AntiSlient
        GameObject ResistSilent = new GameObject();
        ResistSilent.transform.parent = m_HeroBuffArea.transform;
        ResistSilent.transform.localPosition = Vector3.zero;

        UISprite ResistSilentSP = ResistSilent.AddComponent<UISprite>();
        ResistSilent.name = "5_RESIST_SILENT";
        ResistSilentSP.LoadAndSetIconExbyAtlas("AntiSlient", "ui_common01");
        ResistSilentSP.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_SILENT, ResistSilent);

        //6_反睡 AntiSleep
        GameObject ResistSleep = new GameObject();
        ResistSleep.transform.parent = m_HeroBuffArea.transform;
        ResistSleep.transform.localPosition = Vector3.zero;

        UISprite ResistSleepSP = ResistSleep.AddComponent<UISprite>();
        ResistSleep.name = "6_RESIST_SLEEP";
        ResistSleepSP.LoadAndSetIconExbyAtlas("AntiSleep", "ui_common01");
        ResistSleepSP.color = Color.Lerp(Color.white, Color.black, 0.7f);
        m_BuffPicDic.Add(_BUFFDATA_.BuffType.RESIST_SLEEP, ResistSleep);

        m_HeroBuffArea.Reposition();
    }

    public uint GetHeroXID()
    {
        // An empty slot reports 0, as does GetHeroUID.
        return m_HeroDBData != null ? m_HeroDBData.uXID : 0;
    }

    public Int64 GetHeroUID()
    {
        return m_HeroDBData != null ? m_HeroDBData.lUniqID : 0;
    }
}
