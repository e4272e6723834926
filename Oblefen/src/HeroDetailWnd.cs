/*
 * Builds and runs a hero detail window that shows stats, an experience bar, rank and job icons, a
 * portrait with rank particles, skill texts, hero-group skills, a description and a grid of voice
 * buttons. The static Create overloads load the prefab through the generic base and then work on
 * m_Self. They set the background, call UpdateHero, which stores the record and fills the stat
 * side through UpdateData, and then call SetVoiceData, which builds the voice buttons and lays out
 * the skill column. Opening the window hides the main screen one frame later, and DestroyWnd
 * brings it back before the window optionally destroys itself. Portrait particles live in a static
 * array that every window and every SetFaceEffect caller share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Callers reach the window through the static m_Self of the generic base, and the Create overloads
/// configure that single instance.
/// </summary>
public class HeroDetailWnd : GeneralWnd<HeroDetailWnd>
{
    public UILabel m_HeroName;
    public UILabel m_Level;
    public UILabel m_HP;
    public UILabel m_ATK;
    public UILabel m_DEF;
    public UILabel m_ExpNum;
    public UILabel m_Cost;
    public UILabel m_CV;
    public UILabel m_Group;
    public UISprite m_ExpBar;
    public UISprite m_HeroRank;
    public UISprite m_HeroJob;
    public UISprite m_HeroLargeFace;
    public UISprite m_HeroRankStar;

    public UISprite m_HeroDetailBG;

    /// <summary>
    /// SetVoiceData indexes both arrays from 0 to 3, in the order AF, AR, PF, PR skill, so each
    /// needs at least four labels.
    /// </summary>
    public UILabel[] m_SkillName;
    public UILabel[] m_SkillDescription;
    public UILabel m_MasterSkill;

    public GameObject m_HGSkillBlock;
    public UILabel m_HGSkillName;
    public UILabel m_HGSkillDescription;

    public GameObject m_HeroDescriptionBlock;
    public UILabel m_HeroDescription;

    /// <summary>
    /// ChangePage toggles entries 0 and 1: entry 0 is visible on the skill page and entry 1 on the
    /// voice page.
    /// </summary>
    public GameObject[] m_ScrollPanel;

    /// <summary>
    /// Keys are indexes into pVoiceNameArray, from 0 to 16. SetVoiceData destroys and rebuilds the
    /// whole set each time it runs.
    /// </summary>
    public Dictionary<uint, HeroVoiceObj> m_HeroVoiceObjList = new Dictionary<uint, HeroVoiceObj>();
    public UIGrid m_VoiceGrid;

    public UIButton m_DialogBtn;
    public UIButton m_LockBtn;
    public UIButton m_OptionBtn;
    public UISprite m_LockIcon;
    public UISprite m_OptionIcon;

    public HeroDetailScrollWnd m_ScrollWnd;

    public GameObject m_AnimObj_HeroPic;
    public GameObject m_AnimObj_HeroStatus;

    /// <summary>
    /// Slots 0 to 2 are placed at the requested position, slot 3 is pushed 10 back in z, and slots
    /// 4 and 5 are pushed 20 forward. Because the array is static, opening a second window or
    /// calling SetFaceEffect from elsewhere affects the same objects.
    /// </summary>
    static GameObject[] g_particleObjs = new GameObject[6];

    /// <summary>
    /// Only UpdateHero(DB_HERO_DATA) assigns this field, and only with a non-null record.
    /// UpdateData, SetVoiceData, LockHero, OpenDialogBox and PlayVoice all read it.
    /// </summary>
    DB_HERO_DATA m_HeroDBData;
    public ParticleEmitter m_BgParticle;

    /// <summary>
    /// When true, WaitActiveMainScreen(true) destroys this window after it reactivates the main
    /// screen. When false, the main screen returns and the window object stays.
    /// </summary>
    public bool m_bDestroyOnClick;
    /// <summary>
    /// UpdateData reads this flag at its end to hide level, stats, exp, cost and rank widgets.
    /// Create sets it before calling UpdateHero so that the first fill already respects it.
    /// </summary>
    public bool m_bShowFake = false;

    /// <summary>
    /// False means the skill page (panel 0) is showing and true means the voice page (panel 1) is
    /// showing. The value is mirrored into m_ScrollWnd.m_bChange.
    /// </summary>
    public bool m_bChangePage = false;

    /// <summary>
    /// Holds 17 voice names, filled only when the hero voice switch is on and the group has a voice
    /// pack. PlayVoice indexes into it with the button index.
    /// </summary>
    string[] pVoiceNameArray;

#region delegate

void Start()
{
    #region General
    // A click anywhere on the window root goes to DestroyWnd, which acts only while the main
    // screen is inactive.
    UIEventListener.Get(gameObject).onClick += DestroyWnd;

    UIEventListener.Get(m_DialogBtn.gameObject).onClick += OpenDialogBox;
    UIEventListener.Get(m_LockBtn.gameObject).onClick += LockHero;
    UIEventListener.Get(m_OptionBtn.gameObject).onClick += ChangePage;
    #endregion

    // 因為主畫面在 Award Wnd 前，且 Award Wnd 只有在武將列表前才會出現，所以不太需要考，
    StartCoroutine(WaitActiveMainScreen(false));
    
    #region Voice & Option用BTN

    // The option icon starts as the voice button to match page 0. ChangePage swaps it each time
    // the page changes.
    m_OptionIcon.LoadAndSetIconExbyAtlas("HeroDetail_Voicebtn", "ui04");

    m_bChangePage = false;
    m_ScrollWnd.m_bChange = false;
    #endregion
}
            
void Update()
{   
    // ESC 關閉介面
    if (Input.GetKeyDown(KeyCode.Escape) && NewHandWnd.m_Self == null)
    {
        // Escape is ignored while NewHandWnd.m_Self is non-null.
        DestroyWnd(null);
    }
}

/// <summary>
/// With true, the main screen is shown and the HeroMenuWnd buttons are repositioned before the
/// one-frame yield, and the destroy happens after it. With false, the main screen is hidden only
/// after the yield.
/// </summary>
IEnumerator WaitActiveMainScreen(bool bActive)
{
    if (bActive)
    {
        MainScreen.self.gameObject.SetActive(bActive);
        if (HeroMenuWnd.m_Self != null)
        {
            HeroMenuWnd.m_Self.m_BtnsGrid.Reposition();
        }
    }

    yield return null;

    if (!bActive)
    {
        MainScreen.self.gameObject.SetActive(bActive);
    }
    else if (m_bDestroyOnClick)
    {
        Destroy(gameObject);
    }
}

/// <summary>
/// Uses bDestroyOnClick = true, so closing this window also destroys it.
/// </summary>
public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID)
{
    return Create(parentTrans, localPos, lHeroUniqID, true);
}

/// <summary>
/// An unknown unique ID leaves heroDBData null, so the main overload returns null without loading
/// anything.
/// </summary>
public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID, bool bDestroyOnClick)
{
    DB_HERO_DATA heroDBData = null;
            
    GData.PlayerParams.m_HeroDatas.TryGetValue(lHeroUniqID, out heroDBData);

    return Create(parentTrans, localPos, heroDBData, bDestroyOnClick);
}

/// <summary>
/// Returns null for a null record before loading the prefab. Otherwise it returns the configured
/// m_Self.
/// </summary>
public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, bool bDestroyOnClick, bool bVoice = true, bool bShowFake = false)
{
    if (heroDBData == null)
        return null;

    // Everything below configures m_Self after this base load.
    Create("HeroDetailWnd", "ResGUI/HeroWnd/");
            
    // protoHero is built from heroDBData, and its XmlData is read for the background before the
    // null checks further down.
    ProtoHero protoHero = new ProtoHero(heroDBData);

#region DEITY/ENCHANTED_BG
    // Only awakened heroes swap the background: DEITY and HARD get their own sprites, and NORMAL
    // keeps the prefab background.
    if (protoHero.XmlData.cRank == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.HERO_DATA.CHG_RANK.AWAKENING)
    {
        switch (protoHero.XmlData.cRankType)
        {
            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.NORMAL:
                break;

            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.DEITY:
                m_Self.m_HeroDetailBG.LoadAndSetIconExbyAtlas("Deified_BG", "ui16", true);
                break;

            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.HARD:
                m_Self.m_HeroDetailBG.LoadAndSetIconExbyAtlas("Enchanted_BG", "ui16", true);
                break;
        }
    }
#endregion

    NGUITools.SetActive(m_Self.gameObject, true);

    m_Self.m_bShowFake = bShowFake;

    // This call must precede SetVoiceData, because SetVoiceData builds its ProtoHero from the
    // m_HeroDBData that UpdateHero stores.
    m_Self.UpdateHero(heroDBData);

    m_Self.SetVoiceData();
            
    // The window is parented and positioned only after its content is filled.
    m_Self.transform.parent = parentTrans;
    m_Self.transform.localPosition = localPos;
    m_Self.m_bDestroyOnClick = bDestroyOnClick;
            
    // Stops any voice that is playing, then plays the "Tg01" clip from the pack named by the
    // hero's picture ID.
    if (bVoice && protoHero != null && protoHero.XmlData != null)
    {
        if (GData.soundManager.VoicePlayer.SoundSource != null)
            GData.soundManager.VoicePlayer.SoundSource.Stop();

        GData.soundManager.PlayVoice("Tg01", protoHero.XmlData.uPicid.ToString(), true);
    }

    return m_Self;
}

/// <summary>
/// A missing ID leaves the record null, and the next overload then returns without changing
/// anything.
/// </summary>
public void UpdateHero(long lHeroUID)
{
    DB_HERO_DATA heroDBData = null;

    GData.PlayerParams.m_HeroDatas.TryGetValue(lHeroUID, out heroDBData);

    UpdateHero(heroDBData);
}

/// <summary>
/// Refreshes only the stat side through UpdateData. The voice grid and the skill column are rebuilt
/// only by SetVoiceData, which Create calls.
/// </summary>
public void UpdateHero(DB_HERO_DATA heroDBData)
{
    if (heroDBData == null)
        return;
            
    m_HeroDBData = heroDBData;

    UpdateData(null);
}

/// <summary>
/// Builds the voice buttons when voices are available, otherwise hides the option button. It then
/// fills the four skill labels, stacks them by their rendered heights, appends the hero-group skill
/// block, and places the description below whatever ended lowest.
/// </summary>
void SetVoiceData()
{
    ProtoHero tHero = new ProtoHero(m_HeroDBData);

// 語音資料 response & setting
    if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.HERO_VOICE) == true &&
        tHero.GroupData.pVPack != string.Empty)
    {
        // The array position is the voice index, and the switch below uses that index to choose
        // each button's unlock condition.
        pVoiceNameArray = 
            new string[] {tHero.GroupData.pVList,
                tHero.GroupData.pVLogin,
                tHero.GroupData.pVBPre,
                tHero.GroupData.pVAdv,
                tHero.GroupData.pVTalk1,
                tHero.GroupData.pVTalk2,
                tHero.GroupData.pVTalk3,
                tHero.GroupData.pVSkill,
                tHero.GroupData.pVDead,
                tHero.GroupData.pVBOpen,
                tHero.GroupData.pVStrike,
                tHero.GroupData.pVBWin2,
                tHero.GroupData.pVBWin3,
                tHero.GroupData.pVBWin1,
                tHero.GroupData.pVBFail, 
                tHero.GroupData.pVIdle,
                tHero.GroupData.pVLvup};

        // The loop walks a copied list of the values, and Clear then drops the destroyed
        // references before new buttons are added.
        foreach (var hvo in m_HeroVoiceObjList.Values.ToList())
        {
            DestroyImmediate(hvo.gameObject);
        }

        m_HeroVoiceObjList.Clear();

        for (int i = 0; i < pVoiceNameArray.Length; ++i)
        {
            HeroVoiceObj hvo ;

            // Indexes 0 to 6 have no condition, 7 and 8 pass 10 with HERO_LEVEL, 9 and 10 pass 20,
            // and 11 and 12 pass 30. Indexes 13 and 14 pass 40 in JP and 30 elsewhere. Indexes 15
            // and 16 pass 50 in JP and a VIP_LEVEL condition with 0 elsewhere. For example, index
            // 9 (pVBOpen) is created with 20 and the hero record.
            switch (i)
            {
                    // 一般
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.NULL, null);
                    break;
                    // 特定等级解锁
                case 7:
                case 8:
                    hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 10, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    break;
                case 9:
                case 10:
                    hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 20, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    break;
                case 11:
                case 12:
                    hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 30, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    break;
                case 13:
                case 14:
                    if (GData.CheckCountry_JP())
                    {
                        hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 40, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    }
                    else
                    {
                        hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 30, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    }
                    break;
                case 15:
                case 16:
                    if (GData.CheckCountry_JP())
                    {
                        hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 50, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
                    }
                    else
                    {
                        hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.VIP_LEVEL, null);
                    }
                    break;

                default:
                    hvo = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0, 0, -5), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.NULL, null);
                    break;
            }

            // The click handler recovers the index from the button's position among the dictionary
            // values.
            UIEventListener.Get(hvo.gameObject).onClick += PlayVoice;

            // The key equals the array index, so button i plays pVoiceNameArray[i].
            m_HeroVoiceObjList.Add((uint)i, hvo);
        }

        m_VoiceGrid.Reposition();
    }
    else
    {
        // With the option button hidden, ChangePage cannot be reached and the voice page never
        // shows.
        m_OptionBtn.gameObject.SetActive(false);
    }
    // The slot order AF, AR, PF, PR matches label indexes 0 to 3.
    CSkill[] tSkillList = new CSkill[4];

    tSkillList[0] = new CSkill(tHero.XmlData.uAFSkill);
    tSkillList[1] = new CSkill(tHero.XmlData.uARSkill);
    tSkillList[2] = new CSkill(tHero.XmlData.uPFSkill);
    tSkillList[3] = new CSkill(tHero.XmlData.uPRSkill);

    for (int i = 0; i < tSkillList.Length; i++)
    {
        // A skill without data still shows its slot title, filled with a placeholder string, and
        // an empty description.
        if (tSkillList[i].SkillData == null)
        {
            // The title format is HERO_SKILL_NAME_ORIGIN_0 + i, so the four string IDs must be
            // consecutive.
            m_SkillName[i].text = string.Format(_STRINGDATA_.GetString((uint)(eSTRING_XID.HERO_SKILL_NAME_ORIGIN_0 + i)),
                                                _STRINGDATA_.GetString((uint)eSTRING_XID.HERO__DATA_UI_1120));
            m_SkillDescription[i].text = string.Empty;
        }
        else
        {
            m_SkillName[i].text = string.Format(_STRINGDATA_.GetString((uint)(eSTRING_XID.HERO_SKILL_NAME_ORIGIN_0 + i)),
                                                tSkillList[i].SkillData.pName);
            m_SkillDescription[i].text = TransData.GetSkillTip(tSkillList[i], tHero.nATK,
                                                               GData.GetCountryString()) + "\n";
        }
    }

    // Skills are stacked top-down. Each name sits at the previous description's y minus that
    // description's height, and its description sits 36 lower. Example: if description 0 is at y
    // -100 with height 50, name 1 goes to -150 and description 1 to -186.
    float[] height = new float[4];

    for (int i = 0; i < 4; i++)
    {
        if (i != 0)
        {
            Vector3 namePos = new Vector3(m_SkillName[i - 1].transform.localPosition.x, 0,
                                          m_SkillName[i - 1].transform.localPosition.z);

            namePos.y = m_SkillDescription[i - 1].transform.localPosition.y - height[i - 1];

            m_SkillName[i].transform.localPosition = namePos;

            m_SkillDescription[i].transform.localPosition =
                new Vector3(m_SkillDescription[i].transform.localPosition.x, namePos.y - 36f,
                            m_SkillDescription[i].transform.localPosition.z);
        }

        // Measured after the text is set in the loop above, so the height reflects the new
        // description.
        height[i] = m_SkillDescription[i].relativeSize.y * m_SkillDescription[i].transform.localScale.y;
    }

    uint[] pSkillList;
    uint[] pHGSkillList;

    // Tracks the bottom of the skill column in the skill labels' local space. It starts at the
    // bottom of skill 4 for the case with no group skills.
    float tSkillDescriptionPosY = m_SkillDescription[3].transform.localPosition.y - height[3];

    // The two outputs are parallel: pSkillList[i] is a hero-group ID and pHGSkillList[i] is the
    // skill that goes with it.
    if (tHero.GroupData.GetHGSkills(out pSkillList, out pHGSkillList))
    {
        m_HGSkillBlock.SetActive(true);
        // The block starts 36 below the bottom of the fourth skill description.
        m_HGSkillBlock.transform.localPosition = new Vector3(0,
                                                             m_SkillDescription[3].transform.localPosition.y -
                                                             height[3] - 36, -1f);

        // Entry 0 fills the template labels in the block. If its group is missing, the block stays
        // visible with the template text unchanged.
        _HEROGROUPDATA_ heroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pSkillList[0]);

        if (heroGroup != null)
        {
            _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(heroGroup.uHeroXID);
            CSkill skill = new CSkill(pHGSkillList[0]);

            if (skill != null && hero != null)
            {
                m_HGSkillName.text = string.Format(_STRINGDATA_.GetString((uint)eSTRING_XID.SKILL_SP), skill.SkillData.pName, hero.pName);
                m_HGSkillDescription.text = TransData.GetSkillTip(skill, tHero.nATK, GData.GetCountryString()) + "\n";

                // From here the bottom is measured inside the block's local space.
                tSkillDescriptionPosY = m_HGSkillDescription.transform.localPosition.y - (m_HGSkillDescription.relativeSize.y * m_HGSkillDescription.transform.localScale.y);

                // Entries from 1 onward are cloned from the template labels. The first missing
                // group stops the loop, while a missing hero skips only that entry.
                for (int i = 1; i < pSkillList.Length; i++)
                {
                    heroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pSkillList[i]);

                    if (heroGroup == null)
                        break;

                    hero = _GAMEDATA_<uint, _HERODATA_>.GetData(heroGroup.uHeroXID);
                    skill = new CSkill(pHGSkillList[i]);

                    if (skill == null || hero == null)
                        continue;

                    Vector3 namePos = new Vector3(
                        m_HGSkillName.transform.localPosition.x,
                        tSkillDescriptionPosY,
                        m_HGSkillName.transform.localPosition.z);

                    UILabel tName = ((GameObject)GameObject.Instantiate(m_HGSkillName.gameObject)).GetComponent<UILabel>();

                    UILabel tDescription = ((GameObject)GameObject.Instantiate(m_HGSkillDescription.gameObject)).GetComponent<UILabel>();

                    tName.transform.parent = m_HGSkillBlock.transform;
                    tDescription.transform.parent = m_HGSkillBlock.transform;

                    tName.text = string.Format(_STRINGDATA_.GetString((uint)eSTRING_XID.SKILL_SP), skill.SkillData.pName, hero.pName);
                    tDescription.text = TransData.GetSkillTip(skill, tHero.nATK, GData.GetCountryString()) + "\n";
                    tName.transform.localPosition = namePos;
                    // Group-skill descriptions sit 22 below their name, compared with 36 in the
                    // main skill column.
                    tDescription.transform.localPosition = new Vector3(
                        m_HGSkillDescription.transform.localPosition.x,
                        namePos.y - 22,
                        m_HGSkillDescription.transform.localPosition.z);

                    // Each clone moves the running bottom down, so the next clone is placed below
                    // it.
                    tSkillDescriptionPosY = tDescription.transform.localPosition.y - (tDescription.relativeSize.y * tDescription.transform.localScale.y);
                }
            }
        }

        // Converts the bottom from block-local to parent space. Example: with the block at y -400
        // and a bottom of -120 inside it, the result is -520.
        tSkillDescriptionPosY += m_HGSkillBlock.transform.localPosition.y;
    }
    else
    {
        m_HGSkillBlock.SetActive(false);
    }

    m_HeroDescription.text = tHero.XmlData.pComment;

    // The description block is placed 36 below the lowest skill text found above.
    m_HeroDescriptionBlock.transform.localPosition = new Vector3(0, tSkillDescriptionPosY - 36, -1f);

    // Any nonzero stored value counts as true. JP ignores the preference and always opens the
    // scroll.
    bool bPPKEYSScroll = PlayerPrefs.GetInt(TELRELIN.Network.Protocols.GameClient.GameServer.SVR_DEFINE.PPKEYS_HERO_DETAIL_SCROLL, 0) == 0 ? false : true;

    m_ScrollWnd.SetOpenScroll(GData.CheckCountry_JP() ? true : bPPKEYSScroll);
}
#endregion

/// <summary>
/// Builds three views of the hero. notUpgradeProtoHero comes from the full record, protoHero comes
/// from only the XID and level, and targetLevelProtoHero is at the next level, capped. These drive
/// the labels, the exp bar, icons, particles and the lock and dialog buttons.
/// </summary>
void UpdateData(GameObject go)
{
    ProtoHero notUpgradeProtoHero = new ProtoHero(m_HeroDBData);
    ProtoHero protoHero = new ProtoHero(m_HeroDBData.uXID, (byte)m_HeroDBData.nLevel, CTeamPos.POS_0);
    ProtoHero targetLevelProtoHero;

    _SPECIALNAMEDATA_ specialName = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_HeroDBData.uSPNameXID);

    // When static data is missing, the text is cleared and icons are dropped, and the method
    // returns before any sprite load or particle work.
    if (notUpgradeProtoHero.XmlData == null || notUpgradeProtoHero.GroupData == null)
    {
        m_HeroName.text = string.Empty;
        m_Level.text = string.Empty;
        m_HP.text = string.Empty;
        m_ATK.text = string.Empty;
        m_DEF.text = string.Empty;
        m_Cost.text = string.Empty;
        m_CV.text = string.Empty;
        m_Group.text = string.Empty;

        m_ExpBar.fillAmount = 0;

        m_HeroRank.atlas = null;
        m_HeroJob.atlas = null;
        m_HeroRankStar.atlas = null;

        m_ExpNum.text = string.Empty;
        return;
    }

    int tMax;

    // The level cap depends on rank, rank type and the player's own level.
    tMax = notUpgradeProtoHero.XmlData.GetLvMax(notUpgradeProtoHero.XmlData.cRank, notUpgradeProtoHero.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel);

    // Example: at level 10 with cap 30 the target is 11. At level 30 with cap 30, 31 < 30 fails,
    // so the target stays at 30.
    targetLevelProtoHero = new ProtoHero(m_HeroDBData.uXID, m_HeroDBData.nLevel + 1 < tMax ? ((byte)(m_HeroDBData.nLevel + 1)) : ((byte)tMax), CTeamPos.POS_0);

    // The experience still needed is the target level's threshold minus the current total
    // experience.
    long tNeedExp = _EXPDATA_.g_HeroExp.GetExp(targetLevelProtoHero.nLevel) - m_HeroDBData.lExp;

    // At the cap both levels are equal, so tAllExp is 0. The bar below then shows as full.
    long tAllExp = _EXPDATA_.g_HeroExp.GetExp(targetLevelProtoHero.nLevel) - _EXPDATA_.g_HeroExp.GetExp(notUpgradeProtoHero.nLevel);

    int thp = 0;
    int tdef = 0;
    int tattack = 0;

    // These special-name bonuses are used only by the JP branch below.
    if (specialName != null)
    {
        thp = specialName.iEffectHP;
        tdef = specialName.iEffectDEF;
        tattack = specialName.iEffectATK;
    }
    else
    {
        thp = 0;
        tdef = 0;
        tattack = 0;
    }

    m_HeroName.text = notUpgradeProtoHero.XmlData.pName;
    m_Level.text = notUpgradeProtoHero.nLevel.ToString();
    
    // JP shows the full record's stats plus the special-name bonus. Other countries show
    // protoHero, built from only XID and level.
    m_HP.text = GData.CheckCountry_JP() ? (notUpgradeProtoHero.nHPMax + thp).ToString() : protoHero.nHPMax.ToString();
    m_ATK.text = GData.CheckCountry_JP() ? (notUpgradeProtoHero.nATK + tattack).ToString() : protoHero.nATK.ToString();;
    m_DEF.text = GData.CheckCountry_JP() ? (notUpgradeProtoHero.nDEF + tdef).ToString() : protoHero.nDEF.ToString();
    m_Cost.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_COST_TEXT) + ":" + notUpgradeProtoHero.XmlData.uCost.ToString();

    // CV text appears only when non-empty, and CHL always blanks it afterward.
    if (notUpgradeProtoHero.GroupData.pCV != null && notUpgradeProtoHero.GroupData.pCV != string.Empty)
    {
        m_CV.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_CV_TEXT) + notUpgradeProtoHero.GroupData.pCV;
    }
    else
    {
        m_CV.text = string.Empty;
    }

    if (GData.GetCountry() == GameMainObject.Country.CHL)
    {
        m_CV.text = string.Empty;
    }

    // A cGroup outside 0 to 5 leaves the label's previous text in place.
    switch (notUpgradeProtoHero.GroupData.cGroup)
    {
        case 1: // 武将科技组
            m_Group.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_GROUPNAME_1);
            break;
        case 2: // 武将科技组
            m_Group.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_GROUPNAME_2);
            break;
        case 3: // 武将科技组
            m_Group.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_GROUPNAME_3);
            break;
        case 4: // 坂崎文武官
            m_Group.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_GROUPNAME_4);
            break;
        case 5: // 明智文武官
            m_Group.text = _STRINGDATA_.GetString((uint)eSTRING_XID.HERO_GROUPNAME_5);
            break;
        case 0: // 普通武将組
            m_Group.text = string.Empty;
            break;
    }

    // Example: with thresholds of 1000 at the current level and 1500 at the next, and lExp of
    // 1200, tAllExp is 500 and tNeedExp is 300. The fill is then 0.4 and the text reads "200/500".
    m_ExpBar.fillAmount = tAllExp > 0 ? 1 - (float)tNeedExp / (float)tAllExp : 1;
    m_ExpNum.text = (m_HeroDBData.lExp - _EXPDATA_.g_HeroExp.GetExp(notUpgradeProtoHero.nLevel)) + "/" + tAllExp;

    // Both loads below pass notUpgradeProtoHero to this callback, so it may run once per load.
    WWWResLoader.LoadResBack tCallBack = SetIconCallBack;
// large大頭照的 sprite
    m_HeroLargeFace.LoadAndSetIconEx(
        "large",
        "face",
        "ResDATA/MERC/" + notUpgradeProtoHero.XmlData.uPicid + "/", tCallBack, notUpgradeProtoHero, false);

// HeroWalk的 sprite
    m_ScrollWnd.m_HeroWalk.m_HeroSprite.LoadAndSetIconEx(
        notUpgradeProtoHero.GroupData.uSDPicID + "w-00",
        notUpgradeProtoHero.GroupData.pPicPath,
        "ResDATA/MERC_PIC/" + notUpgradeProtoHero.GroupData.pPicPath + "/", tCallBack, notUpgradeProtoHero, false, true);

//setEffects        
    MainScreen.self.SetHeroParticle(notUpgradeProtoHero.XmlData, m_ScrollWnd.m_HeroWalk.m_HeroSprite.transform.parent, new Vector3(0, -40, 1));

    // The scroll window's walking sprite receives the group data of the same record.
    m_ScrollWnd.m_HeroWalk.m_HeroGroupData = notUpgradeProtoHero.GroupData;

// 星等星星
    if (GData.CheckCountry_TI())
        m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(notUpgradeProtoHero.XmlData.cRank,
                                                                 GData.GetCountryString()), "uiHeroBall");
    else
        m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(notUpgradeProtoHero.XmlData.cRank,
                                                                 GData.GetCountryString()), "ui_common01");

    // The star sprite name is the rank number appended to a fixed prefix.
    m_HeroRankStar.LoadAndSetIconExbyAtlas("stars_big_s" + notUpgradeProtoHero.XmlData.cRank, "uiHeroBall");

// 屬性                                    
    switch (notUpgradeProtoHero.XmlData.cAttrib)
    {
        // Job values other than the three listed leave the previous job icon.
        case (byte)_HERODATA_.JOBBING_ATTRIBUTE.ATTACK:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
            break;

        case (byte)_HERODATA_.JOBBING_ATTRIBUTE.DEFENCE:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
            break;

        case (byte)_HERODATA_.JOBBING_ATTRIBUTE.MAGIC:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
            break;
    }

    // Lock and dialog are offered only for the player's own hero. For another player's hero, lock,
    // dialog and the option button are all hidden.
    if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
    {
        m_LockIcon.LoadAndSetIconExbyAtlas(m_HeroDBData.IsLock() ? "hero_lock_btn" : "hero_unlock_btn", "ui02", true);
        m_LockBtn.gameObject.SetActive(true);
        m_DialogBtn.gameObject.SetActive(true);
    }
    else
    {
        m_LockBtn.gameObject.SetActive(false);
        m_DialogBtn.gameObject.SetActive(false);
        m_OptionBtn.gameObject.SetActive(false);
    }

    // Hides widgets only and never re-shows them, so the flag has to be set before the first fill.
    if (m_bShowFake)
    {
        m_Level.gameObject.SetActive(false);
        m_HP.gameObject.SetActive(false);
        m_ATK.gameObject.SetActive(false);
        m_DEF.gameObject.SetActive(false);
        m_ExpNum.gameObject.SetActive(false);
        m_Cost.gameObject.SetActive(false);
        m_HeroRank.gameObject.SetActive(false);
        m_HeroRankStar.gameObject.SetActive(false);
    }
}

/// <summary>
/// Runs after each icon load with the ProtoHero passed to the load, and ignores other objects. Each
/// run re-pivots the face and rebuilds the face particles with a reset.
/// </summary>
void SetIconCallBack(object obj)
{
    ProtoHero protoHero = obj as ProtoHero;

    if (protoHero != null)
    {
        m_HeroLargeFace.pivot = UIWidget.Pivot.TopLeft;
        // The portrait is offset by the group's center point so that the face lands in the frame.
        m_HeroLargeFace.transform.localPosition = new Vector3(0, 0, -1) + new Vector3(protoHero.GroupData.nCenterX, protoHero.GroupData.nCenterY, 0);

        if (protoHero.XmlData.cRank == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.HERO_DATA.CHG_RANK.AWAKENING)
        {
            switch (protoHero.XmlData.cRankType)
            {
                case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.DEITY:
                case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.NORMAL:
                    break;

                case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.HARD:
                    // Only HARD awakened heroes get the 3-pixel outline. NORMAL and DEITY keep the
                    // prefab style.
                    m_HeroLargeFace.effectStyle = UISprite.Effect.Outline;
                    m_HeroLargeFace.effectDistance = new Vector2(3, 3);
                    break;
            }
        }

        // Passing true destroys the previous particles first, so repeated callbacks do not stack
        // effects.
        SetFaceEffect(protoHero.XmlData, m_HeroLargeFace.transform.parent, new Vector3(0, 400f, -1f), true);
    }
}

/// <summary>
/// With bReset false, the method returns at once if any slot still holds a live object, which keeps
/// the existing effects. With bReset true, it destroys them all first. Destroyed Unity objects
/// compare equal to null, so slots not refilled below are skipped when placing.
/// </summary>
public static void SetFaceEffect(_HERODATA_ heroData, Transform parent,Vector3 pos, bool bReset = false)
{
    _HEROGROUPDATA_ heroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);

    if (bReset)
    {
        foreach (var particleObj in g_particleObjs)
        {
            if (particleObj != null)
                DestroyImmediate(particleObj);
        }
    }
    else
    {
        foreach (var particleObj in g_particleObjs)
        {
            if (particleObj != null) return;
        }
    }

    // Ranks 1 and 2 load nothing, and values outside 1 to 10 also load nothing. From rank 4 up,
    // slot 0 holds a group-based particle, and some ranks add an attribute-based particle in slot
    // 1.
    switch (heroData.cRank)
    {
        case 1:
        case 2:
            break;

        case 3:
            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
            break;

        case 4:
            // heroGroup is looked up by uPicid, and only its cGroup is read here.
            string tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
            break;

        case 5:
            tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            tParticleName = getParticleNameByAttrib(heroData.cAttrib);

            g_particleObjs[1] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
            break;

        case 6:
            tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");

            g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6021");
            break;

        case 7:
            tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            tParticleName = getParticleNameByAttrib(heroData.cAttrib);

            g_particleObjs[1] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6019");
            break;

        case 8:
            tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");

            g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6020");
            break;

        case 9:
            tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

            g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

            g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");

            g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6017");

            g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6018");
            break;
            
        case 10:
            // At rank 10, DEITY and HARD fill only slots 3 and 4. Every other rank type gets the
            // full set in slots 0, 2, 3, 4 and 5.
            switch (heroData.cRankType)
            {
                case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.DEITY:
                    g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3004");
                    g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3004a");
                    break;
                    
                case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.HARD:
                    g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3003a");
                    g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3003");
                    break;
                    
                default:
                    tParticleName = getParticleNameByGroup(heroData.id, heroGroup.cGroup);

                    g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(tParticleName);

                    g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");

                    g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6017");

                    g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6018");
                    
                    g_particleObjs[5] = GData.dataLoadManager.LoadParticleObject("6020");
                    break;
            }
            break;
    }

    foreach (var particleObj in g_particleObjs)
    {
        if (particleObj != null)
        {
            particleObj.transform.parent = parent;
            // Slot index picks the depth: 0 to 2 use pos, 3 uses pos with z - 10, and 4 and 5 use
            // pos with z + 20.
            particleObj.transform.localPosition = Array.IndexOf(g_particleObjs, particleObj) <= 2 ? pos : (
                                            Array.IndexOf(g_particleObjs, particleObj) == 3 ? pos + new Vector3(0, 0, -10f) : pos + new Vector3(0, 0, 20f));
            particleObj.transform.eulerAngles = Vector3.zero;
            particleObj.transform.localScale = Vector3.one;
            ParticleScaler.AddParticleScaler(particleObj);
            particleObj.gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// The hero picture slides in from 1000 above over 0.3 s and the status panel from 700 to the left
/// over 0.2 s. When the status tween ends, PlayAnime02 enables the background particle and opens
/// the scroll.
/// </summary>
public void PlayAnim01()
{
    TweenPosition tween = m_AnimObj_HeroPic.AddComponent<TweenPosition>();

    tween.from = tween.transform.localPosition + new Vector3(0, 1000, 0);
    tween.to = tween.transform.localPosition;
    tween.duration = 0.3f;

    TweenPosition tween2 = m_AnimObj_HeroStatus.AddComponent<TweenPosition>();

    tween2.from = tween2.transform.localPosition + new Vector3(-700, 0, 0);
    tween2.to = tween2.transform.localPosition;
    tween2.duration = 0.2f;

    // The tween calls the receiver's method by this name, so it must match PlayAnime02 exactly.
    tween2.callWhenFinished = "PlayAnime02";
    tween2.eventReceiver = gameObject;

    if (m_BgParticle == null)
    {
        // The background particle is created once and then reused. It stays inactive until
        // PlayAnime02.
        m_BgParticle = GData.dataLoadManager.LoadEx(@"ResData/SKILL/PIC", "1000e").GetComponent<ParticleEmitter>();
        ParticleScaler.AddParticleScaler(m_BgParticle.gameObject);
        m_BgParticle.transform.parent = transform;
        m_BgParticle.transform.localPosition = new Vector3(0, 0, 0);
    }
            
    m_BgParticle.gameObject.SetActive(false);

    m_ScrollWnd.SetOpenScroll(false);
}

/// <summary>
/// Runs when the status tween ends, after the scroll was closed in PlayAnim01.
/// </summary>
void PlayAnime02(object go)
{
    m_BgParticle.gameObject.SetActive(true);
    m_ScrollWnd.OpenScroll(true);
}

/// <summary>
/// Does nothing while the main screen is active. Otherwise it resets particles on the other open
/// windows that have them, then reactivates the main screen through the coroutine, which also
/// destroys this window when m_bDestroyOnClick is set.
/// </summary>
public void DestroyWnd(GameObject go)
{
    if (!MainScreen.self.gameObject.activeInHierarchy)
    {
        if (HeroRankUpAwakeningWnd.m_Self != null)
        {
            HeroRankUpAwakeningWnd.m_Self.ResetParticle();
        }
        if (MainScreen.self.m_ChangeMainHeroWnd != null)
        {
            MainScreen.self.m_ChangeMainHeroWnd.ResetParticle();
        }
        if (HeroRankUpWnd.m_Self != null)
        {
            HeroRankUpWnd.m_Self.ResetParticle();
        }
        if (CharmShopWnd.m_Self != null)
        {
            CharmShopWnd.m_Self.ResetParticle();
        }
        StartCoroutine(WaitActiveMainScreen(true));
    }
}

/// <summary>
/// The talk window is reparented under this window, so it moves and is destroyed along with it.
/// </summary>
public void OpenDialogBox(GameObject go)
{
    MainScreen.self.OpenTalkWnd(m_HeroDBData.uXID);
    MainScreen.self.m_TalkWnd.transform.parent = transform;
}

/// <summary>
/// Asks the server for the opposite of the current LOCK flag. The lock icon changes only when
/// UpdateData runs again and reads IsLock.
/// </summary>
void LockHero(GameObject go)
{
    NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LockHero()
    {		
        lUniqID = m_HeroDBData.lUniqID,
        bLock = (m_HeroDBData.uFlag & TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA.LOCK) > 0 ? false : true,
    });
}

/// <summary>
/// Ignored while the scroll is closed. Otherwise it flips between skill page 0 and voice page 1,
/// swapping the icon and panels and reopening the scroll.
/// </summary>
void ChangePage(GameObject go)
{
    if (!m_ScrollWnd.m_bOpen)
        return;

    if (!m_bChangePage)
    {
        m_OptionIcon.LoadAndSetIconExbyAtlas("HeroDetail_Skillbtn", "ui04");

        m_ScrollPanel[0].gameObject.SetActive(false);
        m_ScrollPanel[1].gameObject.SetActive(true);
        
        m_bChangePage = true;
        m_ScrollWnd.m_bChange = true;
        m_ScrollWnd.SetOpenScroll(true);
    }
    else
    {
        m_OptionIcon.LoadAndSetIconExbyAtlas("HeroDetail_Voicebtn", "ui04");

        m_ScrollPanel[0].gameObject.SetActive(true);
        m_ScrollPanel[1].gameObject.SetActive(false);
        
        m_bChangePage = false;
        m_ScrollWnd.m_bChange = false;
        m_ScrollWnd.SetOpenScroll(true);
    }
}

/// <summary>
/// The button's position in the dictionary's value sequence is used as the voice index.
/// </summary>
public void PlayVoice(GameObject go)
{
    HeroVoiceObj hvo = go.GetComponent<HeroVoiceObj>();

    PlayVoice(System.Array.IndexOf(m_HeroVoiceObjList.Values.ToArray(), hvo));
}

/// <summary>
/// Stops the current voice, then plays the indexed name from the group's voice pack. This depends
/// on pVoiceNameArray having been filled by SetVoiceData.
/// </summary>
public void PlayVoice(int nIndex)
{
    ProtoHero tHero = new ProtoHero(m_HeroDBData);
    if (GData.soundManager.VoicePlayer.SoundSource != null)
        GData.soundManager.VoicePlayer.SoundSource.Stop();

    GData.soundManager.PlayVoice(pVoiceNameArray[nIndex], tHero.GroupData.pVPack.ToString());
}

/// <summary>
/// The three named groups map to fixed names. Any other group falls back to the hero ID modulo 3,
/// so for example ID 7 gives 1, which maps to "11a".
/// </summary>
public static string getParticleNameByGroup(uint uHeroID, byte cGroupType)
{
    string tParticleName = string.Empty;
    
    switch (cGroupType)
    {
        case (byte)eHERO_GROUP.WENWUGUAN:
            tParticleName = "11a";
            break;

        case (byte)eHERO_GROUP.JIANGJUN:
            tParticleName = "11b";
            break;

        case (byte)eHERO_GROUP.BINGJIA:
            tParticleName = "11c";
            break;

        default:
            switch (uHeroID % 3)
            {
                case 1:
                    tParticleName = "11a";
                    break;

                case 2:
                    tParticleName = "11b";
                    break;

                default:
                    tParticleName = "11c";
                    break;
            }
            break;
    }
    return tParticleName;
}

/// <summary>
/// Values other than HP, DEF and ATK return an empty string, and that empty name is then passed to
/// LoadParticleObject.
/// </summary>
public static string getParticleNameByAttrib(byte cAttrib)
{
    string tParticleName = string.Empty;

    switch ((Attrib)cAttrib)
    {
        case Attrib.HP:
            tParticleName = "12r";
            break;

        case Attrib.DEF:
            tParticleName = "12g";
            break;

        case Attrib.ATK:
            tParticleName = "12b";
            break;
    }

    return tParticleName;
}
}
