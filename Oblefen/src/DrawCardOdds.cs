/*
 * Builds one row of the draw odds list from a loaded prefab: a rank sprite chosen for the current
 * country and the odds shown as a percentage.
 */
using UnityEngine;

public class DrawCardOdds : MonoBehaviour 
{
    public UISprite m_Rank;
    public UILabel m_Odds;

    public static DrawCardOdds Create(Transform parentTrans, Vector3 localPos, int nRank, double dOdds)
    {
        DrawCardOdds wnd = GData.dataLoadManager.LoadObject("DrawCardOdds", "ResGUI/HeroWnd/").GetComponent<DrawCardOdds>();
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        // -1 - nRank wraps when cast to uint, so rank 1 is named 4294967294 and rank 2 is named
        // 4294967293; equal-length names then sort higher ranks first.
        wnd.name = ((uint)(-1 - nRank)).ToString();

        wnd.m_Rank.spriteName = TELRELIN.GameData._HERODATA_.GetPicName((byte)nRank , GData.GetCountryString()) ;
        wnd.m_Odds.text = dOdds.ToString() + "%";

        NGUITools.SetActive(wnd.gameObject, true);

        return wnd;
    } 
}
