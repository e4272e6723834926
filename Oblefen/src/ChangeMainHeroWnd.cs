/*
 * Shows the player's profile panel (main hero face, name, level, experience progress, friend, hero
 * and item counts, achievements and guild) and lets the player pick a new main hero, edit a
 * message or rename. ObjShow drives the display: it activates the object, sets the title and
 * music, fills the message once through Init and fills the labels through UpdateDate and SetData.
 * SetIconCallBack is passed to the face icon loader and then places the face and adds its effects.
 * Changes go to the server only as posted packets. Nothing here writes the player data, so the
 * labels show new values only when SetData runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangeMainHeroWnd : MonoBehaviour
{
    public UISprite m_HeroFace;
    public UISprite m_ExpBar;
    public UILabel m_PlayerName;
    public UILabel m_Exp_Precent;
    public UILabel m_Lv;
    public UILabel m_NextNeedLv;
    public UILabel m_FriendNum;
    public UILabel m_HeroNum;
    public UILabel m_ItemNum;
    public UILabel m_AchievementNum;
    public UILabel m_GuildName;
    public GameObject m_OpenSelectHeroWndBtn;
    public AlertHeroSelectWnd m_SelectHeroWnd;

    public UIInput m_Input;
    public GameObject m_GotoPrincessWndBtn;
    public GameObject m_WriteMessageBtn;
    public GameObject m_Rename;
    public GameObject m_InputNameWnd;
    /// <summary>
    /// Set by the first Init, so the message input is filled from player data once per object;
    /// later shows keep whatever the input holds unless UpdateMessage is called directly.
    /// </summary>
    private bool m_bInit = false;
    void Start()
    {
        UIEventListener.Get(m_OpenSelectHeroWndBtn).onClick = OpenSelectHeroWnd;
        UIEventListener.Get(m_GotoPrincessWndBtn).onClick = GotoPrincessWnd;
        UIEventListener.Get(m_Rename).onClick = OnRename;
        // The princess button appears only when the princess info switch flag is on and the player
        // is level 20 or higher. Start runs once, so a later level-up while this object exists
        // does not reveal it.
        m_GotoPrincessWndBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.E_PRINCESS_INFO) && GData.PlayerParams.m_SelfData.nLevel >= 20);
        // Renaming is offered only when the JP country check passes.
        m_Rename.SetActive(  GData.CheckCountry_JP());
    }
    void Init()
    {
        if (m_bInit == false)
        {
            UpdateMessage();
            m_bInit = true;
        }
    }
    public void UpdateMessage()
    {
        m_Input.text = GData.PlayerParams.m_SelfData.pMessage;
    }
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            // The activeSelf checks skip SetActive when the state would not change.
            if (!gameObject.activeSelf)
            { 
                gameObject.SetActive(true); 
            }

            MainScreen.self.ChangeTitleAndBg(506, "mainscreen_title", string.Empty, string.Empty);
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM",false);

            // Init runs before UpdateDate, so the message is filled on the first show only while
            // the labels are refreshed on every show.
            Init ();
            UpdateDate();
        }
        else
        {
            if (gameObject.activeSelf) 
            { 
                gameObject.SetActive(false); 
            }
        }
    }
    public void UpdateDate()
    {
        SetData(GData.PlayerParams.GetMainHero());

        BackKeys.self.PlayBack(null);
    }
    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroDBData)
    {
        // The main hero is found here by IsMainHero among all held heroes rather than taken from
        // the argument; the first match in the dictionary's value order wins.
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA mainHeroData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r => r.IsMainHero());
        TELRELIN.GameData.ProtoHero mainData = new TELRELIN.GameData.ProtoHero(mainHeroData);

        // The face is requested only when both XML and group data exist, because SetIconCallBack
        // receives mainData back and reads both.
        if (mainData.XmlData != null && mainData.GroupData != null)
        {
            m_HeroFace.LoadAndSetIconEx("large", "face", "ResDATA/MERC/" + mainData.XmlData.uPicid + "/", SetIconCallBack, mainData, false, false);
        }

        m_PlayerName.text = GData.PlayerParams.m_SelfData.pName;
        m_Lv.text = GData.PlayerParams.m_SelfData.nLevel.ToString();
        // The friend cap is the base limit plus the tech bonus: 12 friends with limit 30 and bonus
        // 5 show "12/35".
        m_FriendNum.text = GData.PlayerParams.GetFriendNum() + "/" + (GData.PlayerParams.GetFriendLimit() + GData.PlayerParams.GetTechFriendLimitAdd());
        m_HeroNum.text = GData.PlayerParams.GetHeroHoldOn() + "/" + GData.PlayerParams.GetHeroLimit();
        m_ItemNum.text = GData.PlayerParams.GetItemHoldOn() + "/" + GData.PlayerParams.GetItemLimit();
        m_AchievementNum.text = GData.PlayerParams.m_SelfData.nAchievement.ToString();
        // Players with no guild get an empty guild label.
        m_GuildName.text = GData.PlayerParams.m_GuildInfo != null ? GData.PlayerParams.m_GuildInfo.pName : string.Empty;

        // The player's lExp is measured against the experience totals returned for the current
        // level and the next one.
        long currLvlExp = TELRELIN.GameData._EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel);
        long nextLvlExp = TELRELIN.GameData._EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel + 1);
        // For example, lExp 150 with totals 100 and 300 gives (150 - 100) / (300 - 100) = 0.25.
        float Percent = ((float)GData.PlayerParams.m_SelfData.lExp - (float)currLvlExp) / ((float)nextLvlExp - (float)currLvlExp);

        // When both totals are equal the division above is by zero, so the text falls back to
        // "100%" and the bar below to full instead of using Percent. Otherwise the cast truncates,
        // so 0.999 shows "99%".
        m_Exp_Precent.text = nextLvlExp - currLvlExp != 0 ? (int)(Percent * 100) + "%" : "100%";
        // The remaining experience (300 - 150 = 150 in the example) is padded on the left with
        // spaces to ten characters and wrapped in NGUI white color tags before filling the string
        // table entry's format slot.
        m_NextNeedLv.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(1152), "[FFFFFF]" + (nextLvlExp - GData.PlayerParams.m_SelfData.lExp).ToString().PadLeft(10, ' ') + "[-]");
        m_ExpBar.fillAmount = (nextLvlExp - currLvlExp) != 0 ? Percent : 1;
    }
    private void SetIconCallBack(object obj)
    {
        // The loader hands back the context object passed in SetData; anything that is not a
        // ProtoHero is ignored.
        TELRELIN.GameData.ProtoHero mainData = obj as TELRELIN.GameData.ProtoHero;
        if (mainData != null)
        {
            // With a top-left pivot, the group data's center offset moves the face's top-left
            // corner away from the fixed base position.
            m_HeroFace.pivot = UIWidget.Pivot.TopLeft;
            m_HeroFace.transform.localPosition = new Vector3(178f, -563f, 30f) + new Vector3(mainData.GroupData.nCenterX, mainData.GroupData.nCenterY, 0);
            // 이펙트
            HeroDetailWnd.SetFaceEffect(mainData.XmlData, m_HeroFace.transform.parent, new Vector3(178f, -163f, 30f), true);

            // Only awakened heroes of the HARD rank type get an outline at distance (3, 3); NORMAL
            // and DEITY leave the sprite's current effect as it is.
            if (mainData.XmlData.cRank == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.HERO_DATA.CHG_RANK.AWAKENING)
            {
                switch (mainData.XmlData.cRankType)
                {
                    case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.NORMAL:
                        break;
                    case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.DEITY:
                        break;
                    case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.TRANSFORM_RANK_VARIA.HARD:
                        m_HeroFace.effectStyle = UISprite.Effect.Outline;
                        m_HeroFace.effectDistance = new Vector2(3, 3);
                        break;
                }
            }
        }
    }
    void OpenSelectHeroWnd(GameObject Obj)
    {
        // 타이틀 변경
        MainScreen.self.ChangeTitleAndBg(1160, "mainscreen_title", string.Empty, string.Empty);

        // Any earlier selection window is destroyed before a new one is made, so repeated clicks
        // keep one instance.
        if (m_SelectHeroWnd != null)
            DestroyImmediate(m_SelectHeroWnd.gameObject);
        // backkey 추가
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT); 

        // ChangeMainHero is the callback that receives the heroes chosen in this window.
        m_SelectHeroWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, ChangeMainHero, HeroSelectWnd.FilterType.CHANGE_MAIN);
    }
    void ChangeMainHero(List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA> HeroDatas)
    {
        // Only the first chosen hero is sent; an empty selection posts nothing.
        if (HeroDatas.Count > 0)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMainHero task = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMainHero();
            task.lUniqID = HeroDatas[0].lUniqID;
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(task);
        }
    }
    void OnSubmit()
    {
        // The SQL filter check runs first and has its own alert. The word filter and reserved word
        // checks share a second alert. The message is posted only when all of them pass.
        if(TELRELIN.Utility.IsSQLFilterWord(m_Input.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), TELRELIN.GameData._STRINGDATA_.GetString(52), null, false);
            return;
        }
        if (TELRELIN.GameData._GAMEDATA_.IsFilterWord(m_Input.text) ||
			TELRELIN.GameData._GAMEDATA_.IsReservedWord(m_Input.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), TELRELIN.GameData._STRINGDATA_.GetString(5605), null, false);        
			return;
		}
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMessage task = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMessage();
        task.pMessage = m_Input.text;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(task);
    }
    private void OnRename(GameObject Obj)
    {
        // An open name input window is removed first, so a repeat click does not leave the old one
        // behind.
        if (m_InputNameWnd != null)
            Destroy(m_InputNameWnd.gameObject);

        // In TW, renaming costs the price of special product 9008. Too few points leads to the
        // charge screen; otherwise a yes/no prompt shows the price and opens the input through
        // ConfirmToChangeName. In JP the input opens at once, and other countries get no action.
        if (GData.CheckCountry_TW())
        {
            int iRenamePrice = (int)GData.PlayerParams.GetSpecialProduct(9008).uShopProductPrice;
            if (GData.PlayerParams.GetPoints() < iRenamePrice)
            {
                Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
            }
            else
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(1185), iRenamePrice), ConfirmToChangeName, null, string.Empty, string.Empty, false, false, false, false);
            }
        }
        else if (GData.CheckCountry_JP())
        {
            m_InputNameWnd = InputWnd.Create_Rename(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), TELRELIN.GameData._STRINGDATA_.GetString(8010), TELRELIN.GameData._STRINGDATA_.GetString(9), GData.PlayerParams.m_SelfData.pName, AfterRename, null, 8).gameObject;
        }
    }
    private void ConfirmToChangeName()
    {
        m_InputNameWnd = InputWnd.Create_Rename(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), TELRELIN.GameData._STRINGDATA_.GetString(8010), TELRELIN.GameData._STRINGDATA_.GetString(9), GData.PlayerParams.m_SelfData.pName, AfterRename, null, 8).gameObject;
    }
    private void AfterRename(string pStr)
    {
        // An empty name and a name rejected by CanUseName show the same alert, and neither posts a
        // packet.
        if (pStr == string.Empty)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5259), null, false);
            return;
        }

        if (CanUseName(pStr) == false)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(5259), null, false);
            return;
        }

        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Rename task = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Rename();
        task.new_name = pStr;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(task);
    }
    private bool CanUseName( string pName)
    {
        // Checks run in order and the first failure rejects: special, filter and reserved words, a
        // length over 16, a match with string table entry 9 (the same text the input window is
        // given), and the SQL filter.
        if(TELRELIN.GameData._GAMEDATA_.IsSpecialWord_Name(pName))
            return false;

        if (TELRELIN.GameData._GAMEDATA_.IsFilterWord(pName))
            return false;

        if (TELRELIN.GameData._GAMEDATA_.IsReservedWord(pName))
            return false;

        if (TELRELIN.GameData._GAMEDATA_.IsStringLengthOver(pName, 16))
            return false;

        if (pName == TELRELIN.GameData._STRINGDATA_.GetString(9))
            return false;

        if(TELRELIN.Utility.IsSQLFilterWord(pName))
            return false;

        return true;
    }
    public void ResetParticle()
    {
        // Rebuilds only the face effect for the current main hero, at the position SetIconCallBack
        // uses, without reloading the icon or the labels.
        TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA mainHeroData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r => r.IsMainHero());
        TELRELIN.GameData.ProtoHero mainData = new TELRELIN.GameData.ProtoHero(mainHeroData);

        HeroDetailWnd.SetFaceEffect(mainData.XmlData, m_HeroFace.transform.parent, new Vector3(178f, -163f, 30f), true);        
    }
    public void GotoPrincessWnd(GameObject Obj)
    {
        // Hides this window through MainScreen's reference, then opens the princess window for the
        // main hero and registers its back key.
        MainScreen.self.m_ChangeMainHeroWnd.gameObject.SetActive(false);
        MainScreen.self.OpenPrincessWnd(GData.PlayerParams.GetMainHero());
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PRINCESS_WND);
    }
}
