/*
 * Builds and manages one party panel of six hero slots. It fills the slots from a stored party,
 * and can put a friend's hero in the first slot the player has no hero for. It slides the panel in
 * and out with a tween, swaps slots on drag and drop, and opens a hero picker for one slot,
 * applying the pick only if the party stays within the cost limit. After each change it writes the
 * party cost and link-skill buff icons to the open PartyWnd. OnClickEditObj stores the slot index
 * in m_cPosNum, and the picker later reads it through the GetSelectHero callback.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;
using Cross;
using Oblefen.Tasks;
using System.Collections.Generic;
public class PartyObj : MonoBehaviour {
    /// <summary>
    /// Index of the slot being edited. OnClickEditObj sets it before opening the picker and
    /// GetSelectHero reads it; it stays 0 until the first click.
    /// </summary>
    byte m_cPosNum;

    public UIGrid m_Grid;
    public TweenPosition m_Tween;
    /// <summary>
    /// The three tween endpoints: slide-ins end at m_CenterPos, slide-outs start there, and the
    /// left or right side is the other end.
    /// </summary>
    public Vector3 m_RightPos;
    public Vector3 m_CenterPos;
    public Vector3 m_LeftPos;

    /// <summary>
    /// Receives the "EndPlay" message when PlayIn finishes. PlayLeftOut clears the tween's
    /// receiver, so slide-outs send nothing.
    /// </summary>
    public GameObject m_eventReceiver;

    public DB_PARTY m_PartyWithFriend;

    /// <summary>
    /// Create stores both delegates before calling SetData, because each slot object gets them when
    /// it is built.
    /// </summary>
    PartyHeroObj.ShowHeroTip m_ShowHeroTip;

    UIEventListener.VectorDelegate m_ChangePage;

    /// <summary>
    /// The open hero picker, if any. OnClickEditObj destroys it before creating a new one, so only
    /// one is open at a time.
    /// </summary>
    public AlertHeroSelectWnd m_AlertHeroSelectWnd;

    /// <summary>
    /// Index i holds the slot for iActPoss[i] in SetData: 0 MAIN1, 1 MAIN3, 2 MAIN2, 3 MAIN4, 4
    /// ASS1, 5 ASS2. Indices 0-3 are the main slots and 4-5 the support slots.
    /// </summary>
    public PartyHeroObj[] m_PartyHeroObjs = new PartyHeroObj[6];
    /// <summary>
    /// Only sets the endpoints; PlayIn starts the motion.
    /// </summary>
    public void SetInFromPos(bool bFromLeft)
    {
        m_Tween.from = bFromLeft ? m_LeftPos : m_RightPos;
        m_Tween.to = m_CenterPos;
    }

    public void SetOutToPos(bool bToLeft)
    {
        m_Tween.to = bToLeft ? m_LeftPos : m_RightPos;
        m_Tween.from = m_CenterPos;
    }

    /// <summary>
    /// Create passes 0.01 when no animation is wanted, so the panel snaps to the center but still
    /// sends EndPlay.
    /// </summary>
    public void PlayIn(float fTime = 0.5f)
    {
        m_Tween.eventReceiver = m_eventReceiver;
        m_Tween.callWhenFinished = "EndPlay";
        m_Tween.duration = fTime;
        m_Tween.Play(true);
    }

    /// <summary>
    /// The direction comes from the last SetOutToPos call. Reset returns the tween to its start so
    /// the slide replays from m_Tween.from.
    /// </summary>
    public void PlayLeftOut()
    {
        m_Tween.duration = 0.5f;
        m_Tween.eventReceiver = null;
        m_Tween.callWhenFinished = string.Empty;
        m_Tween.Reset();
        m_Tween.Play(true);
    }

    /// <summary>
    /// The first slot whose UID is not among the player's own heroes gets the friend's hero with
    /// its friend flag. If FriendData is null, that slot is empty and built with the extra true
    /// argument instead; all later missing slots are plain empty. Example with a friend: the party
    /// has only Main1 and Main3, so indices 0 and 1 are filled, index 2 (MAIN2) gets the friend,
    /// and indices 3-5 are empty.
    /// </summary>
    public void SetData(byte cParty, CLIENT_FRIEND_DATA FriendData)
    {
        // Slots are named "0" to "5", so the sorted grid shows them in index order.
        m_Grid.sorted = true;
        bool bFriendLoaded = false;
        bool bPlusedFriend = false;
        DB_PARTY PartyData = GData.PlayerParams.GetPartyByNum(cParty);
        long[] lUIDs = new long[] { PartyData.lMain1, PartyData.lMain3, PartyData.lMain2, PartyData.lMain4, PartyData.lSub1, PartyData.lSub2 };
        CTeamPos[] iActPoss = new CTeamPos[] { CTeamPos.TEAM_MAIN1, CTeamPos.TEAM_MAIN3, CTeamPos.TEAM_MAIN2, CTeamPos.TEAM_MAIN4, CTeamPos.TEAM_ASS1, CTeamPos.TEAM_ASS2 };
        for (int i = 0; i < lUIDs.Length; i++)
        {
            // A UID the player's hero dictionary does not hold, including an unset one, counts as
            // a missing hero.
            if (!GData.PlayerParams.m_HeroDatas.ContainsKey(lUIDs[i]))
            {
                if (bFriendLoaded || FriendData == null)
                {
                    if (FriendData == null)
                    {
                        if (bPlusedFriend)
                        {
                            m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0f, 0f, -5f), i.ToString(), m_ShowHeroTip, iActPoss[i], GeneralWnd<PartyWnd>.m_Self.bDisplay);
                        }
                        else
                        {
                            m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0f, 0f, -5f), i.ToString(), m_ShowHeroTip, iActPoss[i], GeneralWnd<PartyWnd>.m_Self.bDisplay, true);
                            bPlusedFriend = true;
                        }
                    }
                    else
                    {
                        m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0f, 0f, -5f), i.ToString(), m_ShowHeroTip, iActPoss[i], GeneralWnd<PartyWnd>.m_Self.bDisplay);
                    }
                }
                else
                {
                    m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), i.ToString(), FriendData.friendDbHeroData, m_ShowHeroTip, m_ChangePage, iActPoss[i], GeneralWnd<PartyWnd>.m_Self.bDisplay, true);
                    bFriendLoaded = true;
                }
            }
            else
            {
                m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), i.ToString(), GData.PlayerParams.m_HeroDatas[lUIDs[i]], m_ShowHeroTip, m_ChangePage, iActPoss[i], GeneralWnd<PartyWnd>.m_Self.bDisplay);
            }
        }
    }

    /// <summary>
    /// go and dragged are widgets two levels below their slot roots. The call swaps the heroes and
    /// friend marks of the two slots. It does nothing when the slots are the same or either
    /// position equals 0. A friend-marked hero may not move into or out of a support slot.
    /// </summary>
    public void DropPartyUI(GameObject go, GameObject dragged)
    {
        PartyHeroObj targetHero = go.transform.parent.transform.parent.GetComponent<PartyHeroObj>();
        PartyHeroObj dragHero = dragged.transform.parent.transform.parent.GetComponent<PartyHeroObj>();

        if (targetHero != null && dragHero != null && dragHero.m_ActPos != targetHero.m_ActPos && dragHero.m_ActPos != 0 && targetHero.m_ActPos != 0)
        {
            if (dragHero.m_FriendMark.activeInHierarchy && (targetHero.m_ActPos == CTeamPos.TEAM_ASS1 || targetHero.m_ActPos == CTeamPos.TEAM_ASS2))
            {
                return;
            }
            if (targetHero.m_FriendMark.activeInHierarchy && (dragHero.m_ActPos == CTeamPos.TEAM_ASS1 || dragHero.m_ActPos == CTeamPos.TEAM_ASS2))
            {
                return;
            }

            // The target's hero and friend flag are saved first because the target is overwritten
            // before the dragged slot gets them.
            DB_HERO_DATA targetDBData = targetHero.m_HeroDBData;
            bool bIsfriend = targetHero.m_FriendMark.activeInHierarchy;

            if (dragHero.m_HeroDBData != null)
            {
                targetHero.SetData(dragHero.m_HeroDBData);
            }
            else
            {
                targetHero.SetEmpty();
            }
             targetHero.m_FriendMark.SetActive(dragHero.m_FriendMark.activeInHierarchy);

            if (targetDBData != null)
            {
                dragHero.SetData(targetDBData);
            }
            else
            {
                dragHero.SetEmpty();
            }
            dragHero.m_FriendMark.SetActive(bIsfriend);
            // Only skills are refreshed: the swap moves heroes without changing which heroes are
            // in the party.
            ResetSkill();
        }
    }

    /// <summary>
    /// Indices beyond the six slots are ignored. Clicking an empty main slot (indices 0-3) is
    /// refused with note 4628 when three of the four main slots already hold non-friend heroes. For
    /// example, three own heroes and one empty main slot are refused, but two own heroes plus the
    /// friend are allowed. Support slots and filled slots skip this check.
    /// </summary>
    public void OnClickEditObj(byte cPosNum)
    {
        if (cPosNum >= m_PartyHeroObjs.Length)
        {
            return;
        }
        
        int iHeroNum = 0;
        if (cPosNum != 4 && cPosNum != 5 &&
            m_PartyHeroObjs[cPosNum].GetHeroUID() == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                if (m_PartyHeroObjs[i].GetHeroXID() != 0 && !m_PartyHeroObjs[i].m_FriendMark.gameObject.activeInHierarchy)
                {
                    iHeroNum++;
                }
            }

            if (iHeroNum >= 3)
            {
                Oblefen.Tasks.MainTask.m_MainTask.SendNote(4628u, null);
                return;
            }
        }
        // Stored before the picker opens because GetSelectHero reads it when the choice comes
        // back.
        m_cPosNum = cPosNum;

        if (m_AlertHeroSelectWnd != null)
        {
            DestroyImmediate(m_AlertHeroSelectWnd.gameObject);
        }

        BackKeys.self.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        // The picker reports its choice through GetSelectHero.
        m_AlertHeroSelectWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_4, 1
            , HeroSelectWnd.HeroNumType.TYPE_D, GetSelectHero, HeroSelectWnd.FilterType.PARTY_EDIT_TEAM);
    }

    /// <summary>
    /// An empty or null list clears the slot. Otherwise only heroList[0] is used. If that hero
    /// already sits in another slot, the two slots swap. The cost total is checked against the
    /// limit before any slot changes, and ResetCost then refreshes the totals and skills.
    /// </summary>
    void    GetSelectHero(List<DB_HERO_DATA> heroList)
    {
        if (heroList == null || heroList.Count == 0)
        {            
            m_PartyHeroObjs[m_cPosNum].SetData(null);
            ResetCost();
            return;
        }

        
        // Holds the chosen slot's current hero, which moves to iOldPos in a swap. It is read only
        // when iOldPos was set.
        DB_HERO_DATA dbOldData = new DB_HERO_DATA();
        int iOldPos = -1;
        uint uLittleTotalCost = 0;

        long iCostLimit = GData.PlayerParams.GetCostLimit();
        for (int i = 0; i < m_PartyHeroObjs.Length; i++)
        {
            DB_HERO_DATA dbData = i != m_cPosNum ? m_PartyHeroObjs[i].m_HeroDBData : heroList[0];

            // Example: slot 2 is chosen and the picked hero is in slot 0, so iOldPos is 0 and slot
            // 2's current hero later goes to slot 0. If slot 2 was empty, slot 0 gets
            // SetData(null).
            if (i != m_cPosNum && dbData != null && dbData.lUniqID == heroList[0].lUniqID)
            {
                dbOldData = m_PartyHeroObjs[m_cPosNum].m_HeroDBData;
                iOldPos = i;
            }

            if (dbData != null)
            {
                _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(dbData.uXID);
                // The sum counts the picked hero once, in the chosen slot, and leaves out friend
                // heroes and any other slot still holding the picked hero.
                if (herodata != null && (i == m_cPosNum || (dbData.lUniqID != heroList[0].lUniqID && !m_PartyHeroObjs[i].m_FriendMark.activeInHierarchy)))
                {
                    uLittleTotalCost += herodata.uCost;
                }
            }
        }
        
	    // The check uses ">", so a total equal to the limit passes; for example, a party summing to
	    // 40 against a limit of 40 is accepted.
	    if (uLittleTotalCost > iCostLimit)
	    {
            // When over the limit, alert string 4627 is shown and no slot changes.
            AlertWnd.Create(transform, new Vector3(0f, 0f, -500f),_STRINGDATA_.GetString(4627u), null);
            return;
	    }
        
        // The voice uses the picked hero's picture id and plays only when its XML data exists.
        ProtoHero Hero = new ProtoHero(heroList[0]);
        if (Hero.XmlData != null)
        {
            GData.soundManager.PlayVoice("edit01", Hero.XmlData.uPicid.ToString());
        }

        // The chosen slot is set before the old position, which completes the swap.
        m_PartyHeroObjs[m_cPosNum].SetData(heroList[0]);

        if (iOldPos != -1)
        {
            m_PartyHeroObjs[iOldPos].SetData(dbOldData);
        }

        ResetCost();
    }

    public byte GetPosNum()
    {
        return m_cPosNum;
    }

	/// <summary>
	/// Returns six UIDs in slot index order, with whatever GetHeroUID gives for empty slots.
	/// </summary>
	public List<long> GetSelectedHeroUID()
	{
		List<long> heroUIDs = new List<long>();
		for (var i = 0; i < m_PartyHeroObjs.Length; ++i)
		{
			heroUIDs.Add(m_PartyHeroObjs[i].GetHeroUID());
		}
		return heroUIDs;
	}

    /// <summary>
    /// Does nothing unless the PartyWnd is open. Only heroes found in the player's own hero
    /// dictionary add to the total. Example: own heroes costing 10, 12 and 15 plus a friend hero
    /// that is not in the dictionary show "37/limit".
    /// </summary>
    void    ResetCost()
    {
        if (GeneralWnd<PartyWnd>.m_Self != null)
        {
            int iCost = 0;
            bool bFriendMarkPlaced = false;
            List<ProtoHero> LMainHeroList = new List<ProtoHero>();
            foreach (var partyHero in m_PartyHeroObjs)
            {
                // With no friend data, every friend mark is cleared, then set again on the first
                // empty slot only; empty slots add no cost.
                if (GeneralWnd<PartyWnd>.m_Self.m_FriendData == null)
                {
                    partyHero.m_FriendMark.SetActive(false);
	                if (partyHero.m_HeroDBData == null)
	                {
	                    if (!bFriendMarkPlaced)
	                    {
	                        partyHero.m_FriendMark.SetActive(!bFriendMarkPlaced);
	                        bFriendMarkPlaced = true;
	                    }
	                    continue;
	                }
	            }
	            else
	            {
	                // With friend data, marks are left as they are and only empty slots are
	                // skipped.
	                if (partyHero.m_HeroDBData == null)
	                {
	                    continue;
	                }
	            }
	            
	            DB_HERO_DATA data_hero = null;
	            if (GData.PlayerParams.m_HeroDatas.TryGetValue(partyHero.m_HeroDBData.lUniqID, out data_hero))
	            {
	                _HERODATA_ Herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(data_hero.uXID);

                if (Herodata == null)
                {
                        continue;
                    }

                    iCost += (int)Herodata.uCost;
                }
                else
                {
                    continue;
                }
            }

            // The total counts every slot, support slots included, as the limit check in
            // GetSelectHero does.
            GeneralWnd<PartyWnd>.m_Self.m_nNowCost = iCost;
            GeneralWnd<PartyWnd>.m_Self.m_Cost.text = iCost.ToString() + "/" + GData.PlayerParams.GetCostLimit();
            ResetSkill();
        }
    }

    /// <summary>
    /// Rebuilds link skills and buff icons in passes. The first pass resets every slot. The second
    /// finds pair link skills. The third adds each main-slot hero's position skill and lights icons
    /// by the skill's target type. Last, each slot's soul-point label is rewritten.
    /// </summary>
    void ResetSkill()
    {
        if (GeneralWnd<PartyWnd>.m_Self != null)
        {
            foreach (PartyHeroObj obj in m_PartyHeroObjs)
            {
                obj.m_RecoSoulPoint = 0;
                // ToList copies the icons before looping over them.
                foreach (GameObject go in obj.m_BuffPicDic.Values.ToList())
                {
                    // Lerping 0.7 of the way from white to black gives the RGB value (0.3, 0.3,
                    // 0.3), the dimmed look of an icon no skill affects.
                    go.GetComponent<UISprite>().color = Color.Lerp(Color.white, Color.black, 0.7f);
                }
                obj.m_LinkSkills.Clear();
            }

            //技能同步
            GeneralWnd<PartyWnd>.m_Self.pLinkSkills = string.Empty;
            foreach (PartyHeroObj heroObj in m_PartyHeroObjs)
            {
                // Every ordered pair is tried, so heroes A and B are checked as (A, B) and again
                // as (B, A).
                foreach (PartyHeroObj heroObj2 in m_PartyHeroObjs)
                {
                    if (heroObj.m_HeroDBData == null || heroObj2.m_HeroDBData == null)
                    {
                        continue;
                    }

                    ProtoHero Hero1 = new ProtoHero(heroObj.m_HeroDBData);
                    ProtoHero Hero2 = new ProtoHero(heroObj2.m_HeroDBData);
                    if (Hero1 == Hero2)
                    {
                        continue;
                    }

                    uint uSKID = 0;
                    // Zero means Hero1's group has no link skill with Hero2's group. Any other id
                    // is added to both slots, and two tip lines are appended to pLinkSkills.
                    if ((uSKID = Hero1.GroupData.GetHGSkill(Hero2.GroupData.id)) > 0)
                    {
                        CSkill skill = new CSkill(uSKID);
                        GeneralWnd<PartyWnd>.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString((uint)CMainTask.Attr_Text.LINKTIP_1), Hero1.XmlData.pName, Hero2.XmlData.pName);
                        GeneralWnd<PartyWnd>.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString((uint)CMainTask.Attr_Text.LINKTIP_2), skill.SkillData.pName, TransData.GetSkillTip(skill, Hero1.nATK, GData.GetCountryString()));

                        heroObj.m_LinkSkills.Add(skill);
                        heroObj2.m_LinkSkills.Add(skill);
                    }
                }
            }

            foreach (PartyHeroObj heroObj in m_PartyHeroObjs)
            {
                if (heroObj.m_ActPos == CTeamPos.TEAM_EMPTY || heroObj.m_HeroDBData == null)
                {
                    continue;
                }
                ProtoHero Hero = new ProtoHero(heroObj.m_HeroDBData);
                //技能指向同步
                CSkill HeroSkill = null;
                // MAIN1 and MAIN3 use PFSkill and MAIN2 and MAIN4 use PRSkill; support slots get
                // no position skill but keep any link skills.
                switch (heroObj.m_ActPos)
                {
                    case CTeamPos.TEAM_MAIN1:
                    case CTeamPos.TEAM_MAIN3:
                        HeroSkill = Hero.PFSkill;
                        break;
                    case CTeamPos.TEAM_MAIN2:
                    case CTeamPos.TEAM_MAIN4:
                        HeroSkill = Hero.PRSkill;
                        break;
                    default:
                        break;
                }

                if (HeroSkill != null)
                {
                    heroObj.m_LinkSkills.Add(HeroSkill);
                }
                foreach (CSkill skill in heroObj.m_LinkSkills)
                {
                    if (skill == null || skill.SkillData == null)
                    {
                        continue;
                    }

                    switch (skill.SkillData.cTarget)
                    {
                        case (int)CSkillData.TargetType.SELF:
                            GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj, skill);
                            break;
                        // Every filled main slot gets the icon, the source included when it is
                        // itself a main slot.
                        case (int)CSkillData.TargetType.FRONT_LINE://本阵全体非援护者
                            foreach (PartyHeroObj heroObj2 in m_PartyHeroObjs)
                            {
                                if (heroObj2.m_ActPos == CTeamPos.TEAM_EMPTY)
                                {
                                    continue;
                                }
                                if (heroObj2.m_ActPos == CTeamPos.TEAM_MAIN1 || heroObj2.m_ActPos == CTeamPos.TEAM_MAIN2
                                    || heroObj2.m_ActPos == CTeamPos.TEAM_MAIN3 || heroObj2.m_ActPos == CTeamPos.TEAM_MAIN4)
                                {
                                    GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj2, skill);
                                }
                            }
                            break;
                        // Pairs MAIN1 with MAIN3 and MAIN2 with MAIN4, and marks both the source
                        // and its partner. A source in a support slot matches nothing.
                        case (int)CSkillData.TargetType.WITH_BACK://一列者
                            foreach (PartyHeroObj heroObj2 in m_PartyHeroObjs)
                            {
                                if (heroObj2.m_ActPos == CTeamPos.TEAM_EMPTY)
                                {
                                    continue;
                                }
                                if ((heroObj.m_ActPos == CTeamPos.TEAM_MAIN1 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN3)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN2 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN4)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN3 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN1)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN4 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN2))
                                {
                                    GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj, skill);
                                    GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj2, skill);
                                }
                            }
                            break;
                        // Pairs MAIN1 with MAIN2 and MAIN3 with MAIN4; both ends are marked.
                        case (int)CSkillData.TargetType.WITH_UP_DOWN://一行者
                            foreach (PartyHeroObj heroObj2 in m_PartyHeroObjs)
                            {
                                if (heroObj2.m_ActPos == CTeamPos.TEAM_EMPTY)
                                {
                                    continue;
                                }
                                if ((heroObj.m_ActPos == CTeamPos.TEAM_MAIN1 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN2)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN2 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN1)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN3 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN4)
                                    || (heroObj.m_ActPos == CTeamPos.TEAM_MAIN4 && heroObj2.m_ActPos == CTeamPos.TEAM_MAIN3))
                                {
                                    GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj, skill);
                                    GeneralWnd<PartyWnd>.m_Self.SetBuffPic(heroObj2, skill);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Runs after every SetBuffPic call, so each label shows m_RecoSoulPoint as it stands
            // after all the passes.
            foreach (PartyHeroObj heroObj in m_PartyHeroObjs)
            {
                heroObj.m_HeroRecoSoulPoint.text = heroObj.m_RecoSoulPoint.ToString();
            }
        }
    }

    /// <summary>
    /// Loads the panel prefab, attaches it to Parent and activates it. It then sets the delegates,
    /// builds the slots, sets the slide-in direction and plays the slide-in, taking 0.5 seconds or
    /// about 0.01 seconds when bPlayIn is false.
    /// </summary>
    public static PartyObj Create(Transform Parent, GameObject eventReceiver, byte cParty, CLIENT_FRIEND_DATA FriendData, PartyHeroObj.ShowHeroTip ShowHeroTip, UIEventListener.VectorDelegate ChangePage, bool bFromLeft, bool bPlayIn = false)
    {
        GameObject PartyObjGo = GData.dataLoadManager.LoadObject("PartyObj", "ResGUI/BattleWnd/");
        PartyObj PartyObjScript = PartyObjGo.GetComponent<PartyObj>();
        PartyObjScript.transform.parent = Parent;
        NGUITools.SetActive(PartyObjScript.gameObject, true);

        PartyObjScript.m_ShowHeroTip = ShowHeroTip;
        PartyObjScript.m_ChangePage = ChangePage;
        PartyObjScript.m_eventReceiver = eventReceiver;

        PartyObjScript.SetData(cParty, FriendData);
        PartyObjScript.SetInFromPos(bFromLeft);
        if (bPlayIn)
        {
            PartyObjScript.PlayIn(0.5f);
        }
        else
        {
            PartyObjScript.PlayIn(0.01f);
        }
        return PartyObjScript;
    }
}
