using UnityEngine;

public class DrawCardOdds : MonoBehaviour 
{
    public UISprite m_Rank;
    public UILabel m_Odds;

    public static DrawCardOdds Create(Transform parentTrans, Vector3 localPos, int nRank, double dOdds)
    {
        DrawCardOdds lobjectRet = GData.dataLoadManager.LoadObject("DrawCardOdds", "ResGUI/HeroWnd/").GetComponent<DrawCardOdds>();
        lobjectRet.transform.parent = parentTrans;
        lobjectRet.transform.localPosition = localPos;
        // The name is set to the unsigned value of -1 - nRank. Example: rank 1 gives 4294967294
        // and rank 2 gives 4294967293, so a higher rank gets a smaller number.
        lobjectRet.name = ((uint)(-1 - nRank)).ToString();

        lobjectRet.m_Rank.spriteName = TELRELIN.GameData._HERODATA_.GetPicName((byte)nRank , GData.GetCountryString()) ;
        // dOdds is printed as given, so it should already be rounded by the caller.
        lobjectRet.m_Odds.text = dOdds.ToString() + "%";

        NGUITools.SetActive(lobjectRet.gameObject, true);

        return lobjectRet;
    } 
}
