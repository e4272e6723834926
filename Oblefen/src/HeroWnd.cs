/*
 * The first opening creates the hero picker as a child, with ClickHero as its callback. Later
 * openings only refresh the picker's balls, so the same picker is reused. A pick sends the first
 * chosen hero to the main screen's hero menu, adds the back-key step from this list to that menu,
 * and hides this list.
 */
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>The hero list screen of the main menu: the player's heroes; a pick opens that hero's menu.</summary>
public class HeroWnd : MonoBehaviour
{
    public HeroSelectWnd m_HeroSelectWnd;

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(503, "mainscreen_title_red", string.Empty, string.Empty);
            if (m_HeroSelectWnd == null)
            {
                m_HeroSelectWnd = HeroSelectWnd.Create(transform, new Vector3(0f, 0f, -1f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_B, ClickHero, HeroSelectWnd.FilterType.NONE);
            }
            else
            {
                m_HeroSelectWnd.ReUpdateHeroBall();
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void ClickHero(List<DB_HERO_DATA> list)
    {
        // An empty pick does nothing, and the list stays shown.
        if (list.Count == 0)
        {
            return;
        }
        MainScreen.self.OpenHeroMenuWnd(list[0]);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_WND, BackKeys.BackBtnType.HERO_MENU_WND);
        ObjShow(false);
    }
}
