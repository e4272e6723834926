/*
 * Builds and fills one ranking row. Create loads the row prefab under the parent at pos, then adds
 * UIDragPanelContents and records pos as m_Center with the row's data. Clone adds another
 * RankingObj to src's own GameObject and takes over src's labels and sprites. Because of that,
 * SetData on either component writes into the same widgets. SetData fills the texts, then uses the
 * hero table to set the ball face and its attribute case.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One row of a ranking list: rank, main hero ball, name, level and the ranked value. Rows of one
/// chain share one object (Clone); only the visible row of a chain is drawn, at its m_Center.
/// </summary>
public class RankingObj : MonoBehaviour
{
    public UILabel m_RankLabel;
    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_ConditionLabel;
    public UILabel m_ConditionValueLabel;
    public UISprite m_HeroFace;
    public UISprite m_HeroCase;

    public Vector3 m_Center;

    RANKING_DATA m_RankingData;

    public static RankingObj Create(Transform parent, Vector3 pos, RANKING_DATA cRankingData)
    {
        RankingObj rankingObj = GData.dataLoadManager.LoadObject("RankingObj", "ResGUI/RankingBoardWnd/").GetComponent<RankingObj>();
        rankingObj.transform.parent = parent;
        rankingObj.transform.localPosition = pos;
        rankingObj.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(rankingObj.gameObject, true);
        rankingObj.m_Center = pos;
        rankingObj.m_RankingData = cRankingData;
        return rankingObj;
    }

    public static RankingObj Clone(RankingObj src, Vector3 pos, RANKING_DATA cRankingData)
    {
        RankingObj rankingObj = src.gameObject.AddComponent<RankingObj>();
        rankingObj.m_RankLabel = src.m_RankLabel;
        rankingObj.m_NameLabel = src.m_NameLabel;
        rankingObj.m_LevelLabel = src.m_LevelLabel;
        rankingObj.m_ConditionLabel = src.m_ConditionLabel;
        rankingObj.m_ConditionValueLabel = src.m_ConditionValueLabel;
        rankingObj.m_HeroFace = src.m_HeroFace;
        rankingObj.m_HeroCase = src.m_HeroCase;
        rankingObj.m_Center = pos;
        rankingObj.m_RankingData = cRankingData;
        return rankingObj;
    }

    public void SetData()
    {
        // With no data the labels keep whatever they already show.
        if (m_RankingData == null)
            return;

        m_RankLabel.text = m_RankingData.iRankingInt.ToString();
        m_NameLabel.text = m_RankingData.sNameString;
        m_LevelLabel.text = m_RankingData.sLevelString;
        m_ConditionLabel.text = m_RankingData.sConditionString;
        m_ConditionValueLabel.text = m_RankingData.sConditionValueString;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingData.uMainHeroID);
        // If the main hero id is not in the hero table, the texts stay filled but the face and
        // case sprites stay unchanged.
        if (heroData == null)
            return;
        m_HeroFace.transform.localScale = new Vector3(0, 0, 1);
        m_HeroFace.LoadAndSetIconEx(heroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true, false);
        // The case sprite follows the hero's attribute through TransData.AttribBallName.
        m_HeroCase.spriteName = TransData.AttribBallName(heroData.cAttrib);
    }
}
