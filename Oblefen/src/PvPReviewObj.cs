/*
 * Builds one PvP review list entry from a PVP_REVIEW_DATA record and lets the player request that
 * battle's replay. Create loads the prefab, stores the record, wires the button and only then
 * calls Init, because Init reads m_ReviewData. Init fills the name, an elapsed-time text, the win
 * or loss sprites, the rank label, a status sprite and the main hero's icon. pBattle is read as
 * two comma-separated parts: the first is the index that ShowReviewBtn sends, and the second is
 * the status sprite name.
 */
using System;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PvPReviewObj : MonoBehaviour
{
    public UILabel m_PlayerName;

    public UILabel m_BeforeTime;

    public UILabel m_RankChangeLabel;

    public UISprite m_RankChangeSprite;

    public UISprite m_ResultSprite;

    public UISprite m_HeroFace;

    public UISprite m_HeroCase;

    public UISprite m_StatusSprite;

    public GameObject m_ShowReviewBtn;

    private PVP_REVIEW_DATA m_ReviewData;

    public static PvPReviewObj Create(Transform parent, Vector3 pos, PVP_REVIEW_DATA cReviewData)
    {
        PvPReviewObj component = GData.dataLoadManager.LoadObject("PvPReviewObj", "ResGUI/MapWnd/").GetComponent<PvPReviewObj>();
        component.transform.parent = parent;
        component.transform.localPosition = pos;
        component.m_ReviewData = cReviewData;
        UIEventListener.Get(component.m_ShowReviewBtn).onClick = new UIEventListener.VoidDelegate(component.ShowReviewBtn);
        component.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(component.gameObject, true);
        // The name is long.MaxValue minus lTime, so a later battle gets a smaller number. For
        // example, lTime 100 gives MaxValue-100, which is below the MaxValue-50 that lTime 50
        // gives.
        component.name = (long.MaxValue - cReviewData.lTime).ToString();
        component.Init();
        return component;
    }
    public void ShowReviewBtn(GameObject obj)
    {
        // Nothing is posted unless pBattle splits into exactly two parts, and only the first part,
        // parsed as an int, is sent.
        string[] battleParts = this.m_ReviewData.pBattle.Split(new char[] { ',' });
        if (battleParts.Count<string>() != 2)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_SelectPvPReview
                               {
                                   index = Convert.ToInt32(battleParts[0])
                               });
    }
    public void Init()
    {
        this.m_PlayerName.text = this.m_ReviewData.sNameString;
        // lTime and the server time are both read as DateTime ticks, so the span is the server's
        // now minus the battle time.
        DateTime dateTime = new DateTime(this.m_ReviewData.lTime);
        TimeSpan timeSpan = new DateTime(GData.PlayerParams.GetServerTimeTicks()) - dateTime;
        // The text uses the largest unit whose Utility.ToInt value is positive, checking days,
        // then hours, minutes and seconds, and each unit has its own format string.
        if (Utility.ToInt(timeSpan.TotalDays) > 0)
        {
            this.m_BeforeTime.text = string.Format(_STRINGDATA_.GetString(5269u), Utility.ToInt(timeSpan.TotalDays));
        }
        else if (Utility.ToInt(timeSpan.TotalHours) > 0)
        {
            this.m_BeforeTime.text = string.Format(_STRINGDATA_.GetString(5268u), Utility.ToInt(timeSpan.TotalHours));
        }
        else if (Utility.ToInt(timeSpan.TotalMinutes) > 0)
        {
            this.m_BeforeTime.text = string.Format(_STRINGDATA_.GetString(5267u), Utility.ToInt(timeSpan.TotalMinutes));
        }
        else if (Utility.ToInt(timeSpan.TotalSeconds) > 0)
        {
            this.m_BeforeTime.text = string.Format(_STRINGDATA_.GetString(5266u), Utility.ToInt(timeSpan.TotalSeconds));
        }
        else
        {
            // This branch is reached when every unit converts to zero or less, such as when the
            // server time is not yet past lTime, and it shows 0 with the seconds format.
            this.m_BeforeTime.text = string.Format(_STRINGDATA_.GetString(5266u), 0);
        }
        // Both branches show iRankingInt as it is. The result only moves the label (y -12 on a
        // win, 12 on a loss) and picks the arrow and result sprites, using the _ti sprites from
        // uiWordForTI when GData.CheckCountry_TI() is true.
        if (this.m_ReviewData.bResult)
        {
            this.m_RankChangeLabel.text = this.m_ReviewData.iRankingInt.ToString();
            m_RankChangeLabel.gameObject.transform.localPosition = new Vector3(-2f, -12f, -1f);
            this.m_RankChangeSprite.LoadAndSetIconExbyAtlas("RankUpTip", "ui09", true);
            if (GData.CheckCountry_TI())
            {
                this.m_ResultSprite.LoadAndSetIconExbyAtlas("WinIcon_ti", "uiWordForTI", true);
            }
            else
            {
                this.m_ResultSprite.LoadAndSetIconExbyAtlas("WinTip", "ui09", true);
            }
        }
        else
        {
            this.m_RankChangeLabel.text = this.m_ReviewData.iRankingInt.ToString();
            this.m_RankChangeLabel.gameObject.transform.localPosition = new Vector3(-2f, 12f, -1f);
            this.m_RankChangeSprite.LoadAndSetIconExbyAtlas("RankDownTip", "ui09", true);
            if (GData.CheckCountry_TI())
            {
                this.m_ResultSprite.LoadAndSetIconExbyAtlas("LoseIcon_ti", "uiWordForTI", true);
            }
            else
            {
                this.m_ResultSprite.LoadAndSetIconExbyAtlas("LoseTip", "ui09", true);
            }
        }
        // With any other part count, the status sprite is left as it was.
        string[] battleParts = this.m_ReviewData.pBattle.Split(new char[] { ',' });
        if (battleParts.Count<string>() == 2)
        {
            if (GData.CheckCountry_TI())
            {
                this.m_StatusSprite.LoadAndSetIconExbyAtlas(battleParts[1] + "_ti", "uiWordForTI", true);
            }
            else
            {
                this.m_StatusSprite.LoadAndSetIconExbyAtlas(battleParts[1], "ui09", true);
            }
        }
        _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(this.m_ReviewData.uMainHeroID);
        // Without hero data, the face and case sprites are left untouched.
        if (herodata == null)
        {
            return;
        }
        m_HeroFace.transform.localScale = new Vector3(0f, 0f, 1f);
        this.m_HeroFace.LoadAndSetIconEx(herodata.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true, false);
        this.m_HeroCase.spriteName = TransData.AttribBallName(herodata.cAttrib);
    }
}
