using System.Collections.Generic;
using TELRELIN.GameData;

/// <summary>
/// Team editor of four slots (m_EditTemObjs). The hero picker (m_AlertHeroSelectWnd) filters by
/// the heroes already placed, the slot being edited and the cost so far.
/// </summary>
public class EditTeamWnd : GeneralWnd<EditTeamWnd>
{
    public EditPvPTeamObj[] m_EditTemObjs = new EditPvPTeamObj[4];
    [UnityEngine.HideInInspector]
    public AlertHeroSelectWnd m_AlertHeroSelectWnd;
    private byte m_cPosNum = 0;

    public byte GetPosNum()
    {
        return m_cPosNum;
    }

    public List<long> GetSelectedHeroUID()
    {
        List<long> heroUIDs = new List<long>();
        foreach (EditPvPTeamObj obj in m_EditTemObjs)
            heroUIDs.Add(obj.GetHeroUID());
        return heroUIDs;
    }

    /// <summary>The summed cost of the placed heroes.</summary>
    public int GetNowCost()
    {
        int nCost = 0;
        foreach (EditPvPTeamObj obj in m_EditTemObjs)
        {
            _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(obj.GetHeroXID());
            if (heroData != null)
                nCost += (int)heroData.uCost;
        }
        return nCost;
    }
}
