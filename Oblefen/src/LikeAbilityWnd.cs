/*
 * Shows what one affection interaction changed. setData reads the hero's affection and five values
 * from the server reply, pairs each value with the one held before, and then shows the window. A
 * click anywhere on the window steps back through BackKeys.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>What one interaction changed: the hero's affection and its five values, old and new; a click closes it.</summary>
public class LikeAbilityWnd : GeneralWnd<LikeAbilityWnd>
{
    public UILabel m_LikePoint;
    public UILabel[] m_Numerical;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += Close;
    }

    public void setData(M2C_PrincessMaker mPMData, DB_HERO_DATA heroDBData, int[] iFeeling)
    {
        DB_HERO_FEELING feeling = mPMData.cHerofeeling;
        // The value is divided by 10 and shown with one decimal, so 537 shows as "53.7%" and 5
        // shows as "0.5%".
        m_LikePoint.text = (feeling.iFavorability / 10d).ToString("#0.0") + "%";
        int[] iNow = new int[] { feeling.iNumericalA, feeling.iNumericalB, feeling.iNumericalC, feeling.iNumericalD, feeling.iNumericalE };
        for (int i = 0; i < iNow.Length && i < m_Numerical.Length; ++i)
        {
            // An old value missing from a short iFeeling counts as 0, so that row reads "0 ->
            // now".
            int iLast = i < iFeeling.Length ? iFeeling[i] : 0;
            m_Numerical[i].text = iLast + " -> " + iNow[i];
        }
        NGUITools.SetActive(gameObject, true);
    }

    private void Close(GameObject go)
    {
        BackKeys.self.PlayBack(null);
    }
}
