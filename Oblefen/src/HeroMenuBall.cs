using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// One hero ball of the draw menu: the face and rank of a hero the draw can give.
/// </summary>
public class HeroMenuBall : MonoBehaviour
{
    public UISprite m_Face;
    public UISprite m_Rank;

    /// <summary>
    /// The ball is named after nSort so that the sorted grid keeps the server's order.
    /// </summary>
    public static HeroMenuBall Create(Transform parentTrans, Vector3 localPos, uint uHeroID, int nSort)
    {
        HeroMenuBall ball = GData.dataLoadManager.LoadObject("HeroMenuBall", "ResGUI/HeroWnd/").GetComponent<HeroMenuBall>();
        ball.transform.parent = parentTrans;
        ball.transform.localPosition = localPos;
        ball.name = nSort.ToString("D5");

        _HERODATA_ heroData = _HERODATA_.GetData(uHeroID);
        if (heroData != null)
        {
            ball.m_Face.SetIconEx(heroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, true);
            ball.m_Rank.spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
        }
        NGUITools.SetActive(ball.gameObject, true);
        return ball;
    }
}
