/*
 * Drives a Unity window where the player awakens a hero into one of up to two rank-up targets,
 * paying a fee plus either a list of normal items or one special item. SetData with a hero builds
 * per-type dictionaries of target hero, item IDs and needed counts; later calls with null reuse
 * them and redraw only for the current selection and mode. Click handlers registered in Start
 * change the type, toggle special mode, show item tips or open a preview of the target hero, and
 * type changes and mode toggles redraw through SetData(null). EnterRankUp checks the lack flag and
 * money, asks for confirmation, and EnterRankUpYes posts the request; ShowSuccessAnim either plays
 * the awakening animation or refreshes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;
using Oblefen.Tasks;
using TELRELIN.NetworkTasks;

public class HeroRankUpAwakeningWnd : GeneralWnd<HeroRankUpAwakeningWnd>
{
    public UIButton m_ChangeBtn;
    public UIButton m_SpecilItemBtn;
    public UIButton m_SpecialItemClickBtn;
    public UISprite m_AwakeningBackground;
    public UILabel m_AcceptBtnCost;
    public UILabel m_AcceptBtnTitle;
    public UISprite m_AwakeningHeroFace;
    public UILabel m_AwakeningItemLabel;
    public GameObject m_AwakeningAccept;
    public GameObject m_AwakeningStatusArea;
    public GameObject m_ItemList;

    /// <summary>
    /// Parallel arrays indexed by type button position; SetTypeBtn addresses entry nIndex - 1, so
    /// position 0 belongs to the type whose enum value is 0.
    /// </summary>
    public UISprite[] m_AwakeningTypeBtnBg;
    public GameObject[] m_AwakeningTypeBtn;
    public UILabel[] m_AwakeningTypeBtnLabel;
    /// <summary>
    /// Parallel per-slot arrays for the normal item list; SetData walks them up to
    /// m_NeedItemIcon.Length and indexes the type's item ID and count arrays with the same slot, so
    /// those must be at least as long.
    /// </summary>
    public UIButton[] m_NeedItemBtn;
    public UISprite[] m_NeedItemIcon;
    public UISprite m_NeedSpecialIcon;
    public UILabel[] m_LabelNeedNum;
    public UILabel[] m_LabelOwnNum;
    /// <summary>
    /// Index 0 shows the job of the uRankUp2 target and index 1 that of the uRankUp3 target, each
    /// falling back to the hero's own job when its target is zero; the selection does not change
    /// them.
    /// </summary>
    public UISprite[] m_AwakeningHeroJobs;
    /// <summary>
    /// Index 0 holds the stat before awakening and index 1 the stat after it, for HP, ATK and DEF
    /// alike.
    /// </summary>
    public UILabel[] m_HeroDataHPs = new UILabel[2];
    public UILabel[] m_HeroDataATKs = new UILabel[2];
    public UILabel[] m_HeroDataDEFs = new UILabel[2];
    public UILabel m_SpecialItemNeedNum;
    public UILabel m_SpecialItemOwnNum;

    /// <summary>
    /// Starts at eRUT_MAX and is replaced when SetData receives a hero with a nonzero rank-up
    /// target, or when SetRankUpType accepts a button.
    /// </summary>
    C2M_AwakeningRankUp.AwakeningRankUpType m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_MAX;
    /// <summary>
    /// Built by SetData when it gets a hero, keyed by rank-up type: target hero ID, needed item IDs
    /// and needed counts. A type appears only when its target ID is nonzero.
    /// </summary>
    Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, UInt32> dAwakenHero;
    Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, UInt32[]> dAwakenItems;
    Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, int[]> dAwakenItemsNum;
    DB_HERO_DATA m_AwakeHeroDBData;
    /// <summary>
    /// Shop product 9012 looked up in Init; its price becomes m_nMoneyPrice.
    /// </summary>
    DB_SHOP_ITEM_DATA m_MoneyData;

    /// <summary>
    /// Local Y of an unselected type button; the selected one sits at DefaultBtnY_H, 15 units
    /// higher.
    /// </summary>
    private float DefaultBtnY_N = -75f;
    private float DefaultBtnY_H = -60f;

    /// <summary>
    /// The accept and type-button handlers return early while this is true; Init resets it to
    /// false.
    /// </summary>
    bool m_bPlayAnim = false;
    /// <summary>
    /// When true, EnterRankUp stops with a note. SetData computes it from the special item count in
    /// special mode and from the normal item list otherwise.
    /// </summary>
    bool m_bItemLack = true;
    /// <summary>
    /// Chooses between the normal item list and the special item; ChangeItem flips it and
    /// EnterRankUpYes sends it to the server.
    /// </summary>
    bool m_UseSpecial = false;
    /// <summary>
    /// Fee compared with the player's nMoney in EnterRankUp; zero when product 9012 is not found.
    /// </summary>
    int m_nMoneyPrice = 0;
    // Use this for initialization
    void Start()
    {
        // The change button is the only way into special-item mode, so when GData.CheckCountry_TI
        // returns true the normal item list is the only mode.
        if (!GData.CheckCountry_TI())
        {
            m_ChangeBtn.gameObject.SetActive(true);
        }
        else
        {
            m_ChangeBtn.gameObject.SetActive(false);
        }
        // Special-item panel starts hidden to match m_UseSpecial being false.
        m_SpecilItemBtn.gameObject.SetActive(false);
        UIEventListener.Get(m_AwakeningAccept).onClick += EnterRankUp;
        UIEventListener.Get(m_AwakeningStatusArea).onClick += OpenAwakeHeroDetail;
        UIEventListener.Get(m_ChangeBtn.gameObject).onClick += ChangeItem;
        UIEventListener.Get(m_SpecialItemClickBtn.gameObject).onClick += ClickSpecial;
        // All type buttons share one handler, and so do all item slots; the handlers tell them
        // apart by array position or by GameObject name.
        foreach (var btn in m_AwakeningTypeBtnBg)
        {
            UIEventListener.Get(btn.gameObject).onClick += ClickRankUpType;
        }
        foreach (UIButton btn in m_NeedItemBtn)
        {
            UIEventListener.Get(btn.gameObject).onClick += ClickItembyItemID;
        }        
    }

    public void Init(DB_HERO_DATA heroDBData)
    {
        // Restores the first background and unhighlighted type buttons; SetData later swaps in the
        // sprites for the selected type.
        m_AwakeningBackground.LoadAndSetIconExbyAtlas("awakeningbg1", "ui14", true);
        m_AwakeningTypeBtnBg[0].LoadAndSetIconExbyAtlas("awakeningbtn_n", "ui14", true);
        m_AwakeningTypeBtnBg[1].LoadAndSetIconExbyAtlas("awakeningbtn_n", "ui14", true);
        m_AwakeningTypeBtnLabel[0].text = _STRINGDATA_.GetString(1501);
        m_AwakeningTypeBtnLabel[1].text = _STRINGDATA_.GetString(1502);
        m_AwakeningItemLabel.text = _STRINGDATA_.GetString(1503);

        // When product 9012 is missing the price is 0, so EnterRankUp's money check passes
        // whenever nMoney is not negative.
        m_MoneyData = GData.PlayerParams.GetSpecialProduct(9012);
        m_nMoneyPrice = (int)(m_MoneyData != null ? m_MoneyData.uShopProductPrice : 0);
        m_AcceptBtnCost.text = _STRINGDATA_.GetString(101) + m_nMoneyPrice;
        m_bPlayAnim = false;
        m_bItemLack = true;
        // Clears and hides every item slot; SetData must run afterwards to fill them for a hero.
        for (int i = 0; i < m_NeedItemIcon.Length; i++)
        {
            ResetItemData(i);
        }
    }

    /// <summary>
    /// Maps a clicked GameObject to its position by fetching its component of type T and searching
    /// the array; gives -1 when that component is not found in the array.
    /// </summary>
    private int GetObjIndex<T>(GameObject obj, T[] targetObj) where T : Component
    {
        return Array.IndexOf(targetObj, obj.GetComponent<T>());
    }

    /// <summary>
    /// Switches the selection to the type at nIndex and redraws. Returns false when nIndex is
    /// already selected, no hero is stored, nIndex is not a defined type after the byte cast, or
    /// that type has no entry in dAwakenHero. Button order must match enum values: button 0 selects
    /// the type with value 0.
    /// </summary>
    private bool SetRankUpType(int nIndex)
    {
        if ((int)m_SelectType == (byte)nIndex)
        {
            return false;
        }
        if (m_AwakeHeroDBData != null)
        {
            ProtoHero pHero = new ProtoHero(m_AwakeHeroDBData);
            if (pHero != null)
            {
                UInt32 rankUpHeroID = 0;
                if (Enum.IsDefined(typeof(C2M_AwakeningRankUp.AwakeningRankUpType), (byte)nIndex))
                {
                    if (dAwakenHero.TryGetValue((C2M_AwakeningRankUp.AwakeningRankUpType)(byte)nIndex, out rankUpHeroID))
                    {
                        m_SelectType = (C2M_AwakeningRankUp.AwakeningRankUpType)(byte)nIndex;
                        // Null keeps the stored hero and dictionaries, so only the
                        // selection-dependent parts are redrawn.
                        SetData(null);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Loads the hero's large face image from its picture folder; once loaded, the loader calls
    /// SetRankUpHeroStandIcon with PHero, which positions the image and applies effects.
    /// </summary>
    private void SetHeroFace(ProtoHero PHero)
    {
        WWWResLoader.LoadResBack callBack = SetRankUpHeroStandIcon;
        m_AwakeningHeroFace.LoadAndSetIconEx(
            "large", "face",
            string.Concat("ResDATA/MERC/", PHero.XmlData.uPicid, "/"),
            callBack, PHero, false, false);
    }

    /// <summary>
    /// Picks the background by a 1-based index; SetData passes the type value plus one, so type
    /// value 0 shows awakeningbg1 and value 1 shows awakeningbg2.
    /// </summary>
    private void SetBackground(int nIndex)
    {
        m_AwakeningBackground.LoadAndSetIconExbyAtlas("awakeningbg" + nIndex, "ui14", true);
    }

    /// <summary>
    /// Unhighlights and lowers every type button, then highlights element nIndex - 1 and raises it.
    /// nIndex must lie between 1 and the button count or the array access throws. Example: nIndex 2
    /// resets both, loads awakeningbtn2_h onto element 1 and moves its Y from -75 to -60.
    /// </summary>
    private void SetTypeBtn(int nIndex)
    {
        foreach (var btnBg in m_AwakeningTypeBtnBg)
        {
            btnBg.spriteName = "awakeningbtn_n";
        }
        foreach (GameObject btn in m_AwakeningTypeBtn)
        {
            Vector3 btnPos = btn.gameObject.transform.localPosition;
            btnPos.y = DefaultBtnY_N;
            btn.gameObject.transform.localPosition = btnPos;
        }
        if (m_AwakeningTypeBtnBg[nIndex - 1] != null)
        {
            m_AwakeningTypeBtnBg[nIndex - 1].LoadAndSetIconExbyAtlas("awakeningbtn" + nIndex + "_h", "ui14", true);
            Vector3 btnPos = m_AwakeningTypeBtn[nIndex - 1].gameObject.transform.localPosition;
            btnPos.y = DefaultBtnY_H;
            m_AwakeningTypeBtn[nIndex - 1].gameObject.transform.localPosition = btnPos;

        }
    }

    /// <summary>
    /// Empties the slot's labels, drops its icon atlas and hides its button, so a slot without a
    /// valid item shows nothing.
    /// </summary>
    private void ResetItemData(int nIndex)
    {
        this.m_LabelOwnNum[nIndex].text = string.Empty;
        this.m_LabelNeedNum[nIndex].text = string.Empty;
        this.m_NeedItemIcon[nIndex].atlas = null;
        this.m_NeedItemBtn[nIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the whole window. With a hero it stores it, rebuilds the type dictionaries and
    /// picks a default type; with null it redraws for the current selection and mode. A call with a
    /// hero must come first, since the null path reads the stored hero and the dictionaries that
    /// call built.
    /// </summary>
    public void SetData(DB_HERO_DATA heroDBData)
    {
        if (heroDBData != null)
        {
            m_AwakeHeroDBData = heroDBData;
        }
        ProtoHero pHero = new ProtoHero(m_AwakeHeroDBData);
        if (pHero == null)
        {
            return;
        }
        // Rebuilt only for a new hero, so SetRankUpType and ChangeItem can redraw without losing
        // them.
        if (heroDBData != null)
        {
            dAwakenHero = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, uint>();
            dAwakenItems = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, UInt32[]>();
            dAwakenItemsNum = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, int[]>();


            // Both checks run in order, so when the hero has both targets the later assignment
            // wins and RankUp3 becomes the default.
            if (pHero.XmlData.uRankUp2 != 0)
            {
                m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2;
                dAwakenHero.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2, pHero.XmlData.uRankUp2);
                dAwakenItems.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2, pHero.XmlData.uRankUp2Items);
                dAwakenItemsNum.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2, pHero.XmlData.uRankUp2ItemNum);
            }
            if (pHero.XmlData.uRankUp3 != 0)
            {
                m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3;
                dAwakenHero.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3, pHero.XmlData.uRankUp3);
                dAwakenItems.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3, pHero.XmlData.uRankUp3Items);
                dAwakenItemsNum.Add(C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3, pHero.XmlData.uRankUp3ItemNum);
            }


        }

        // This block runs for the selected type in both modes, setting the lack flag from whether
        // at least one item 6177 (RankUp2) or 6178 (RankUp3) is owned; in normal mode the item
        // loop below overwrites that flag.
        if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2)
        {
            _ITEMDATA_ specialItem = _GAMEDATA_<UInt32, _ITEMDATA_>.GetData(6177);
            m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(specialItem.pIcon, specialItem.pPath);
            m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6177);
            if (GData.PlayerParams.GetItemNum(6177) > 0)
            {
                m_SpecialItemOwnNum.color = Color.white;
                this.m_bItemLack = false;
            }
            else
            {
                m_SpecialItemOwnNum.color = Color.red;
                this.m_bItemLack = true;
            }
            m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);
        }
        if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3)
        {
            _ITEMDATA_ specialItem = _GAMEDATA_<UInt32, _ITEMDATA_>.GetData(6178);
            m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(specialItem.pIcon, specialItem.pPath);
            m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6178);
            if (GData.PlayerParams.GetItemNum(6178) > 0)
            {
                m_SpecialItemOwnNum.color = Color.white;
                this.m_bItemLack = false;
            }
            else
            {
                m_SpecialItemOwnNum.color = Color.red;
                this.m_bItemLack = true;
            }
            m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);
        }


        // Only a new hero reloads the face; redraws for another type or mode keep showing the same
        // current hero.
        if (heroDBData != null)
        {
            // Awakening hero icon
            SetHeroFace(pHero);
        }


        // Turns the type value into the 1-based index used by sprite names: type value 1 gives
        // index 2, background awakeningbg2 and button element 1.
        int nIndex = (int)(m_SelectType) + 1;

        // Set the background layer,buttons
        SetBackground(nIndex);
        SetTypeBtn(nIndex);

        // Set the items

        if (!m_UseSpecial)
        {
            // In normal mode the flag starts false and any slot whose owned count is below its
            // need sets it true, so one short item blocks the rank-up. Example: owning 3 against
            // X5 colours that count red and sets the flag. Slots whose ID has no item data are
            // cleared; with no item list for the type, every slot is left as it was.
            UInt32[] pUseItem = null;
            int[] needNum = null;
            dAwakenItems.TryGetValue(m_SelectType, out pUseItem);
            dAwakenItemsNum.TryGetValue(m_SelectType, out needNum);
            m_bItemLack = false;
            for (int i = 0; i < m_NeedItemIcon.Length; i++)
            {
                if (pUseItem == null)
                {
                    continue;
                }
                _ITEMDATA_ item = _GAMEDATA_<UInt32, _ITEMDATA_>.GetData(pUseItem[i]);
                if (item == null)
                {
                    ResetItemData(i);
                    continue;
                }
                m_NeedItemIcon[i].gameObject.SetActive(true);
                UInt32 itemOwnNum = GData.PlayerParams.GetItemNum(pUseItem[i]);
                m_LabelOwnNum[i].text = _STRINGDATA_.GetString(1137) + ":" + itemOwnNum;
                m_LabelNeedNum[i].text = "X" + needNum[i].ToString();
                if (itemOwnNum >= needNum[i])
                {
                    m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                    m_LabelOwnNum[i].color = Color.white;

                }
                else
                {
                    m_bItemLack = true;
                    m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                    m_LabelOwnNum[i].color = Color.red;
                }

                m_NeedItemBtn[i].gameObject.SetActive(true);
            }
        }

        // Two display-only heroes at the current level, one with the current ID and one with the
        // selected type's target, so the stat labels compare like with like.
        ProtoHero beforeChange = new ProtoHero(
            m_AwakeHeroDBData.uXID, m_AwakeHeroDBData.nLevel, CTeamPos.eTP_SELECTION);

        // Any selection other than RankUp2 reads the RankUp3 target.
        uint uHeroChange = m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2 ? pHero.XmlData.uRankUp2 : pHero.XmlData.uRankUp3;

        ProtoHero afterChange = new ProtoHero(
            uHeroChange, m_AwakeHeroDBData.nLevel, CTeamPos.eTP_SELECTION);

        string beforeChangeJob = _HERODATA_.GetJobString(
            _GAMEDATA_<uint, _HERODATA_>.GetData(pHero.XmlData.uRankUp2 != 0 ? pHero.XmlData.uRankUp2 : pHero.uXID).cAttrib);

        string afterChangeJob = _HERODATA_.GetJobString(
            _GAMEDATA_<uint, _HERODATA_>.GetData(pHero.XmlData.uRankUp3 != 0 ? pHero.XmlData.uRankUp3 : pHero.uXID).cAttrib);

        m_AwakeningHeroJobs[0].LoadAndSetIconExbyAtlas(beforeChangeJob, "ui_common01", true);
        m_AwakeningHeroJobs[1].LoadAndSetIconExbyAtlas(afterChangeJob, "ui_common01", true);

        m_HeroDataHPs[0].text = beforeChange.nHPMax.ToString();
        // The after value carries an NGUI colour tag: [00FF00] when it rises, [FF0000] when it
        // falls, none when equal. Example: HP 1000 before and 1200 after shows [00FF00]1200.
        m_HeroDataHPs[1].text = ((afterChange.nHPMax > beforeChange.nHPMax) ? "[00FF00]" : ((afterChange.nHPMax < beforeChange.nHPMax) ? "[FF0000]" : string.Empty)) + afterChange.nHPMax.ToString();

        m_HeroDataATKs[0].text = beforeChange.nATK.ToString();
        m_HeroDataATKs[1].text = ((afterChange.nATK > beforeChange.nATK) ? "[00FF00]" : ((afterChange.nATK < beforeChange.nATK) ? "[FF0000]" : string.Empty)) + afterChange.nATK.ToString();

        m_HeroDataDEFs[0].text = beforeChange.nDEF.ToString();
        m_HeroDataDEFs[1].text = ((afterChange.nDEF > beforeChange.nDEF) ? "[00FF00]" : ((afterChange.nDEF < beforeChange.nDEF) ? "[FF0000]" : string.Empty)) + afterChange.nDEF.ToString();
    }

    /// <summary>
    /// Load callback from SetHeroFace; obj must be the ProtoHero handed to the loader, otherwise
    /// nothing happens. It anchors the face top-left, offsets it from (0, -525) by the hero group's
    /// centre, attaches the face effect under the face's parent, then for awakened heroes sets no
    /// outline for DEITY and an outline at distance 3, 3 for HARD.
    /// </summary>
    void SetRankUpHeroStandIcon(object obj)
    {
        ProtoHero PHero = obj as ProtoHero;
        if (PHero != null)
        {
            m_AwakeningHeroFace.pivot = UIWidget.Pivot.TopLeft;
            m_AwakeningHeroFace.transform.localPosition = new Vector3(0, -525, 0) + new Vector3(PHero.GroupData.nCenterX, PHero.GroupData.nCenterY, 0);
            HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(PHero.uXID), m_AwakeningHeroFace.transform.parent, new Vector3(0, -125, 0));
            if (PHero.XmlData.cRank == (byte)HERO_DATA.CHG_RANK.AWAKENING)
            {
                switch (PHero.XmlData.cRankType)
                {
                    default:
                        break;
                    case (byte)TRANSFORM_RANK_VARIA.DEITY:
                        m_AwakeningHeroFace.effectStyle = UISprite.Effect.None;
                        break;
                    case (byte)TRANSFORM_RANK_VARIA.HARD:
                        m_AwakeningHeroFace.effectStyle = UISprite.Effect.Outline;
                        m_AwakeningHeroFace.effectDistance = new Vector2(3, 3);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Same placement as SetRankUpHeroStandIcon but on HeroAwakeAnimWnd's picture, so that window
    /// must exist when the load finishes. For awakened heroes it also picks the animation
    /// background by rank type, adding the outline only for HARD.
    /// </summary>
    void SetRankUpHeroStandIcon1(object obj)
    {
        ProtoHero PHero = obj as ProtoHero;
        if (PHero != null)
        {
            HeroAwakeAnimWnd.m_Self.m_HeroStandPic.pivot = UIWidget.Pivot.TopLeft;
            HeroAwakeAnimWnd.m_Self.m_HeroStandPic.transform.localPosition = new Vector3(0, -525, 0) + new Vector3(PHero.GroupData.nCenterX, PHero.GroupData.nCenterY, 0);
            HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(PHero.uXID), HeroAwakeAnimWnd.m_Self.m_HeroStandPic.transform.parent, new Vector3(0, -125, 0));
            if (PHero.XmlData.cRank == (byte)HERO_DATA.CHG_RANK.AWAKENING)
            {
                switch (PHero.XmlData.cRankType)
                {
                    case (byte)TRANSFORM_RANK_VARIA.NORMAL:
                        HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("mainscreen_bg", "ui01", true);
                        break;
                    case (byte)TRANSFORM_RANK_VARIA.DEITY:
                        HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Deified_BG", "ui16", true);
                        break;                    
                    case (byte)TRANSFORM_RANK_VARIA.HARD:
                        HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Enchanted_BG", "ui16", true);
                        HeroAwakeAnimWnd.m_Self.m_HeroStandPic.effectStyle = UISprite.Effect.Outline;
                        HeroAwakeAnimWnd.m_Self.m_HeroStandPic.effectDistance = new Vector2(3, 3);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Ignored while animating; otherwise finds the button's position among the type backgrounds
    /// and lets SetRankUpType switch and redraw, doing nothing more either way.
    /// </summary>
    void ClickRankUpType(GameObject obj)
    {
        if (m_bPlayAnim)
        {
            return;
        }
        int nIndex = GetObjIndex(obj, m_AwakeningTypeBtnBg);
        if (!SetRankUpType(nIndex))
        {
            return;
        }
    }

    /// <summary>
    /// Checks run in order: animation, missing items (note 1509), money below the fee (note 1508),
    /// then a stored hero. Only when all pass does it build the confirmation and open AlertYesNo,
    /// whose yes answer calls EnterRankUpYes.
    /// </summary>
    void EnterRankUp(GameObject go)
    {
        if (m_bPlayAnim)
        {
            return;
        }

        if (m_bItemLack)
        {
            MainTask.m_MainTask.SendNote(1509u, null);
            return;
        }

        if (GData.PlayerParams.m_SelfData.nMoney < m_nMoneyPrice)
        {
            MainTask.m_MainTask.SendNote(1508u, null);
            return;
        }

        if (m_AwakeHeroDBData == null)
        {
            return;
        }

        string awakeType = string.Empty;
        string awakeItem = string.Empty;
        DB_ITEM_DATA item = null;
        // Looks up the player's item 1019 for RankUp2 or 1020 for RankUp3; if found, its name goes
        // into the message.
        switch (m_SelectType)
        {
            case C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2:
                awakeType = _STRINGDATA_.GetString(1501);
                item = GData.PlayerParams.FindItem(1019u);
                break;
            case C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3:
                awakeType = _STRINGDATA_.GetString(1502);
                item = GData.PlayerParams.FindItem(1020u);
                break;
        }
        if (item != null) awakeItem = _GAMEDATA_<UInt32, _ITEMDATA_>.GetData(item.uXID).pName;

        string content = string.Empty;
        string money = string.Empty;

        money = string.Format(_STRINGDATA_.GetString(1405), m_AcceptBtnCost.text, awakeType);
        // Without that item, or with none left, the dialog shows only the fee text built from the
        // cost label; otherwise it shows three lines from string IDs 2003, 5499 and 4930 with type
        // name, item name and count.
        content =
            item == null || item.uNum <= 0
            ? money
            : string.Format(_STRINGDATA_.GetString(2003), awakeType, awakeItem, string.Empty) + "\n" +
            string.Format(_STRINGDATA_.GetString(5499), awakeItem, item.uNum.ToString()) + "\n" +
            _STRINGDATA_.GetString(4930);

        AlertYesNo.Create(base.transform, new Vector3(0, 0, -1300), content, EnterRankUpYes);
    }

    /// <summary>
    /// Reads the hero ID, type and special flag when the player confirms, not when the dialog
    /// opened.
    /// </summary>
    void EnterRankUpYes()
    {
        NetworkTask.PostPacket(
            new C2M_AwakeningRankUp() { lRankUpHeroUID = m_AwakeHeroDBData.lUniqID, GetAndSetType = m_SelectType, bUseSpecilItem = m_UseSpecial }
            );
    }

    public DB_HERO_DATA GetRankUpHeroData()
    {
        return m_AwakeHeroDBData;
    }

    /// <summary>
    /// Showing activates the window, sets the main screen title and background, plays the music and
    /// calls Init, which clears the item slots; hiding only deactivates. Init loads no hero, so
    /// SetData must follow a show.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(1511, "mainscreen_title_blue", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);
            Init(null);
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fixed handlers for slots 0, 1 and 2; Start registers ClickItembyItemID for the slot buttons
    /// instead.
    /// </summary>
    private void ClickItem1(GameObject go)
    {
        ClickItem(0);
    }
    private void ClickItem2(GameObject go)
    {
        ClickItem(1);
    }
    private void ClickItem3(GameObject go)
    {
        ClickItem(2);
    }
    /// <summary>
    /// The button's GameObject name must be a 1-based number: a button named 2 opens slot 1. A
    /// non-numeric name makes Convert.ToInt32 throw.
    /// </summary>
    private void ClickItembyItemID(GameObject go)
    {
        ClickItem(Convert.ToInt32(go.name) - 1);
    }
    /// <summary>
    /// Shows the tip for item 6177 in RankUp2 or 6178 in RankUp3, doing nothing for other types or
    /// when the item has no data. An existing tip window is reactivated and refilled instead of
    /// created again; jewelry uses SetEquipData, other items SetItemData. Each opening registers
    /// the tip with the back-key handler.
    /// </summary>
    private void ClickSpecial(GameObject obj)
    {
        if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2)
        {
            _ITEMDATA_ Item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6177);
            if (Item == null)
            {
                return;
            }
            if (GeneralWnd<ItemTipWnd>.m_Self == null)
            {
                ItemTipWnd.Create(base.transform, new Vector3(0, 0, -150), true);
                if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
                }
                else
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
                }
            }
            else
            {
                NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);
                if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
                }
                else
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
                }
            }
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
        }
        if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp3)
        {
            _ITEMDATA_ Item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6178);
            if (Item == null)
            {
                return;
            }
            if (GeneralWnd<ItemTipWnd>.m_Self == null)
            {
                ItemTipWnd.Create(base.transform, new Vector3(0, 0, -150), true);
                if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
                }
                else
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
                }
            }
            else
            {
                NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);
                if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
                }
                else
                {
                    GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
                }
            }
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
        }
    }
    /// <summary>
    /// Same tip flow for slot index of the selected type's item list; the list must exist and be
    /// longer than index, since it is indexed without a check.
    /// </summary>
    private void ClickItem(int index)
    {
        // using item for rankup        
        UInt32[] pUseItem = null;
        dAwakenItems.TryGetValue(m_SelectType, out pUseItem);
        _ITEMDATA_ Item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(pUseItem[index]);
        if (Item == null)
        {
            return;
        }
        if (GeneralWnd<ItemTipWnd>.m_Self == null)
        {
            ItemTipWnd.Create(base.transform, new Vector3(0, 0, -150), true);
            if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
            }
            else
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
            }
        }
        else
        {
            NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);
            if (Item.cType != (byte)eITEM_TYPE.eIT_JEWELRY)
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetItemData(Item);
            }
            else
            {
                GeneralWnd<ItemTipWnd>.m_Self.SetEquipData(Item);
            }
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }

    /// <summary>
    /// When heroData differs from the stored hero by !=, it creates HeroAwakeAnimWnd under the main
    /// panel, loads the old hero's face with SetRankUpHeroStandIcon1 as callback and starts the
    /// window's coroutine with old and new data; the stored hero is not replaced here. Otherwise it
    /// redraws through SetData.
    /// </summary>
    public void ShowSuccessAnim(DB_HERO_DATA heroData)
    {
        if (m_AwakeHeroDBData != heroData)
        {
            ProtoHero oldHero = new ProtoHero(m_AwakeHeroDBData);
            HeroAwakeAnimWnd.Create("HeroAwakeAnimWnd", "ResGUI/HeroWnd", false);

            HeroAwakeAnimWnd.m_Self.transform.parent = GData.m_MainPanel.transform;
            HeroAwakeAnimWnd.m_Self.transform.localPosition = new Vector3(0, 0, -600);
            // Hidden while the face load is set up and shown again before StartCoroutine, which
            // Unity refuses on an inactive GameObject.
            NGUITools.SetActive(HeroAwakeAnimWnd.m_Self.gameObject, false);
            WWWResLoader.LoadResBack callBack = SetRankUpHeroStandIcon1;
            HeroAwakeAnimWnd.m_Self.m_HeroStandPic.LoadAndSetIconEx(
            "large", "face",
            string.Concat("ResDATA/MERC/", oldHero.XmlData.uPicid, "/"),
            callBack, oldHero, false, false);
            NGUITools.SetActive(HeroAwakeAnimWnd.m_Self.gameObject, true);
            HeroAwakeAnimWnd.m_Self.StartCoroutine(HeroAwakeAnimWnd.m_Self.ShowSuccessAnim(m_AwakeHeroDBData, heroData));

        }
        else
        {
            SetData(heroData);
        }
    }

    /// <summary>
    /// Replaces any open detail window with a preview of the selected type's target hero at the
    /// current level; a target without hero data makes CreateFakeHero return null.
    /// </summary>
    void OpenAwakeHeroDetail(GameObject go)
    {
        if (HeroDetailWnd.m_Self != null)
        {
            HeroDetailWnd.DestroyWnd();
        }

        _HERODATA_ CurHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_AwakeHeroDBData.uXID);
        uint uChangedHero = m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.eRUT_RankUp2 ? CurHeroData.uRankUp2 : CurHeroData.uRankUp3;

        DB_HERO_DATA fakeData = CreateFakeHero(uChangedHero, m_AwakeHeroDBData.nLevel);
        HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), fakeData, true, true, false);
    }

    /// <summary>
    /// Toggles between the normal item list and the special item, then recomputes the lack flag
    /// for the selected type and the current mode through SetData.
    /// </summary>
    void ChangeItem(GameObject obj)
    {
        // The special button and the item list switch together with the flag, so the visible panel
        // matches m_UseSpecial.
        if (!m_UseSpecial)
        {
            m_ItemList.SetActive(false);
            m_SpecilItemBtn.gameObject.SetActive(true);
            m_UseSpecial = true;
        }
        else
        {
            m_ItemList.SetActive(true);
            m_UseSpecial = false;
            m_SpecilItemBtn.gameObject.SetActive(false);
        }
        SetData(null);
    }

    /// <summary>
    /// Builds a display-only hero record: a fresh ID from Utility.lUnique, the given level, the
    /// target's default weapon and armor, and zero for account, experience, flags, GP and every
    /// reinforcement. Returns null when uHeroID has no hero data.
    /// </summary>
    private DB_HERO_DATA CreateFakeHero(UInt32 uHeroID, int nLevel)
    {
        _HERODATA_ fakeXmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
        if (fakeXmlData == null)
        {
            return null;
        }
        DB_HERO_DATA fakeData = new DB_HERO_DATA();
        fakeData.lUniqID = Utility.lUnique;
        fakeData.nLevel = nLevel;
        fakeData.lAccID = 0;
        fakeData.lExp = 0;
        fakeData.uFlag = 0;
        fakeData.uXID = uHeroID;
        fakeData.lDeleteTime = 0;
        fakeData.uGP = 0;
        fakeData.uWeapon = fakeXmlData.uWeapon;
        fakeData.uWReinHP = 0;
        fakeData.uWReinATK = 0;
        fakeData.uWReinDEF = 0;
        fakeData.uWReinCRIT = 0;
        fakeData.uArmor = fakeXmlData.uArmor;
        fakeData.uAReinHP = 0;
        fakeData.uAReinATK = 0;
        fakeData.uAReinDEF = 0;
        fakeData.uAReinCRIT = 0;
        return fakeData;
    }

    /// <summary>
    /// Reattaches the face effect for the stored hero at the offset SetRankUpHeroStandIcon uses,
    /// without reloading the face.
    /// </summary>
    public void ResetParticle()
    {
        ProtoHero pHero = new ProtoHero(m_AwakeHeroDBData);
        HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(pHero.uXID), m_AwakeningHeroFace.transform.parent, new Vector3(0, -125, 0));
    }
}
