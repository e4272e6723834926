/*
 * Keeps the list of heroes chosen to be melted and shows the pot's experience against its cap,
 * along with the number chosen. The pick button opens a selection popup for up to 10 heroes with
 * the melting-pot filter, and its callback replaces the list. The melt button sends the chosen ids
 * to the server. UpdateValue, which the melt reply also calls, drops any heroes the player no
 * longer owns. The summon button hides this window, records the step with the back keys and opens
 * card drawing.
 */
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>The melting pot: its experience and the heroes picked to feed it (the melt button sends them); the summon
/// button leads to card drawing.</summary>
public class MeltingPotWnd : MonoBehaviour
{
    public UILabel m_PotExp;
    public UILabel m_SelectNum;
    public GameObject m_SelectBtn;
    public GameObject m_SummonBtn;
    public GameObject m_MeltBtn;

    public AlertHeroSelectWnd m_SelectWnd;

    /// <summary>
    /// Each pick replaces this list whole; after that, only UpdateValue's pruning changes it.
    /// </summary>
    private List<DB_HERO_DATA> m_SelectHeros = new List<DB_HERO_DATA>();

    void Start()
    {
        UIEventListener.Get(m_SelectBtn).onClick += OpenSelectWnd;
        UIEventListener.Get(m_SummonBtn).onClick += OpenDrawCard;
        UIEventListener.Get(m_MeltBtn).onClick += Melt;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            UpdateValue();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public List<DB_HERO_DATA> GetSelectHero()
    {
        return m_SelectHeros;
    }

    /// <summary>Drops picked heroes that the player no longer holds and shows the pot's experience.</summary>
    public void UpdateValue()
    {
        // The pruning runs before the count is shown, so heroes just melted or sold are not
        // counted. If 3 were chosen and 2 were eaten, the label shows 1.
        m_SelectHeros.RemoveAll(h => !GData.PlayerParams.m_HeroDatas.ContainsKey(h.lUniqID));
        m_PotExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
        m_SelectNum.text = m_SelectHeros.Count.ToString();
    }

    private void OpenSelectWnd(GameObject go)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        m_SelectWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_3, 10, HeroSelectWnd.HeroNumType.TYPE_A, SelectHeros, HeroSelectWnd.FilterType.MELTING_POT);
    }

    private void SelectHeros(List<DB_HERO_DATA> list)
    {
        // The list is copied, so later changes to the popup's list do not alter the choice kept
        // here.
        m_SelectHeros = new List<DB_HERO_DATA>(list);
        UpdateValue();
    }

    private void Melt(GameObject go)
    {
        if (m_SelectHeros.Count == 0)
        {
            return;
        }
        // Nothing is removed locally at this point. The list shrinks only when the melt reply
        // deletes the heroes and calls UpdateValue.
        NetworkTask.PostPacket(new C2M_EatHero { lUniqID = m_SelectHeros.ConvertAll(h => h.lUniqID).ToArray() });
    }

    private void OpenDrawCard(GameObject go)
    {
        ObjShow(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MELTING_POT_WND, BackKeys.BackBtnType.DRAW_CARD_WND);
        MainScreen.self.OpenDrawCardWnd(false);
    }
}
