/*
 * Shows what a card draw holds: a grid of hero balls and, when the prefab has an odds grid, one
 * DrawCardOdds row per rank with nonzero probability. Create loads the prefab, records it in the
 * static m_Self and leaves it hidden. CreateHeroBall then shows it, clears old entries, sets the
 * title for the draw type and builds new entries. CloseWnd clears the lists, restores the title
 * and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawHeroMenuWnd : MonoBehaviour 
{
    public static DrawHeroMenuWnd m_Self;

    public UIGrid m_MenuBallGrid;
    public UIGrid m_DrawCardOddsGrid;
    public UIDraggablePanel m_DragPanel;

    public List<HeroMenuBall> m_HeroBallList = new List<HeroMenuBall>(); 
    public List<DrawCardOdds> m_DrawCardOddsList = new List<DrawCardOdds>();

    public enum DrawType
    { 
        MONEY = 0, 
        LINK = 1,
		POINT = 2, 
    }

    public static DrawHeroMenuWnd Create(Transform parentTrans, Vector3 localPos, byte type)
    {
        DrawHeroMenuWnd lobjectRet = null;
        // In JP, the E_Link type loads a separate prefab that has its own link odds page.
        if (GData.CheckCountry_JP() && type == (byte)TELRELIN.Network.Protocols.GameClient.GameServer.E_DrawCardType.E_Link) //일본은 링크 확률 페이지가 별도로 있으므로 검사해서 처리.
        {
            lobjectRet = GData.dataLoadManager.LoadObject("DrawHeroMenuWnd_JP", "ResGUI/HeroWnd/").GetComponent<DrawHeroMenuWnd>();
        }
        else
        {
            lobjectRet = GData.dataLoadManager.LoadObject("DrawHeroMenuWnd", "ResGUI/HeroWnd/").GetComponent<DrawHeroMenuWnd>();
        }
        lobjectRet.transform.parent = parentTrans;
        lobjectRet.transform.localPosition = localPos;
        // m_Self always points at the most recently created window.
        m_Self = lobjectRet;
        // NGUITools.SetActive turns the object and its children on, then the root is switched off,
        // so the window stays hidden until CreateHeroBall shows it.
        NGUITools.SetActive(lobjectRet.gameObject, true);
        lobjectRet.gameObject.SetActive(false);

        return lobjectRet;
    }
    public void CreateHeroBall(TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo[] drawCardList, byte drawCardType, int[] probs)
    {
        // A back key entry is added on every call.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DRAW_CARD_MENU);

        base.gameObject.SetActive(true);

        // Old balls and odds rows are destroyed first, so a repeat call replaces the entries
        // instead of appending to them.
        ClearList();

        int nSumOfProp = 0;

        switch (drawCardType)
        {
            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.E_DrawCardType.E_Gold:
                MainScreen.self.ChangeTitleAndBg(1235, "mainscreen_title_red", "mainscreen_bg", "ui01");
                break;
            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.E_DrawCardType.E_Link:
                MainScreen.self.ChangeTitleAndBg(1236, "mainscreen_title_red", "mainscreen_bg", "ui01");
                break;
            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.E_DrawCardType.E_Point:
                MainScreen.self.ChangeTitleAndBg(1237, "mainscreen_title_red", "mainscreen_bg", "ui01");
                break;
            case (byte)TELRELIN.Network.Protocols.GameClient.GameServer.E_DrawCardType.E_Reload:
                MainScreen.self.ChangeTitleAndBg(1237, "mainscreen_title_red", "mainscreen_bg", "ui01");
                break;
            default:
                // Unknown draw types return here after the window is shown and cleared, which
                // leaves it empty.
                return;
        }

        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo drawHero in drawCardList)
        {
            m_HeroBallList.Add(HeroMenuBall.Create(m_MenuBallGrid.transform, new Vector3(0, 0, -10f), drawHero.uHeroID,drawHero.nSort));
        }

        m_MenuBallGrid.repositionNow = true;

        foreach (int prob in probs)
        {
            nSumOfProp += prob;
        }

        // Prefabs without an odds grid skip the odds rows; the probabilities are still summed.
        if (m_DrawCardOddsGrid != null)
        {
            for (int rank = 0; rank < probs.Length; ++rank)
            {
                // Zero entries are skipped, so an all-zero array never divides by its zero sum.
                if (probs[rank] != 0)
                {
                    // Each share is rounded to one decimal, with halves away from zero. For probs
                    // {0, 3, 1} the sum is 4: index 1 gives 75.0 for rank 2 and index 2 gives 25.0
                    // for rank 3.
                    double dRate = System.Math.Round((double)(probs[rank]) / (double)nSumOfProp * 100, 1, System.MidpointRounding.AwayFromZero);
                    m_DrawCardOddsList.Add(DrawCardOdds.Create(m_DrawCardOddsGrid.transform, new Vector3(0, 0, -10f), rank + 1 , dRate));
                }
            }

            m_DrawCardOddsGrid.repositionNow = true;
        }
    }
    public void ClearList()
    {
        foreach (HeroMenuBall ball in m_HeroBallList)
        {
            // DestroyImmediate removes the objects at once, so a grid reposition in the same frame
            // does not count them.
            DestroyImmediate(ball.gameObject);
        }
        m_HeroBallList.Clear();

        // The odds list is touched only when the grid exists, matching CreateHeroBall, which adds
        // odds rows only then.
        if (m_DrawCardOddsGrid != null)
        {
            foreach (DrawCardOdds odd in m_DrawCardOddsList)
            {
                DestroyImmediate(odd.gameObject);
            }
            m_DrawCardOddsList.Clear();
        }
    }
    public void CloseWnd()
    {
        ClearList();
        MainScreen.self.ChangeTitleAndBg(1204, "mainscreen_title_red", "mainscreen_bg", "ui01");

        DestroyImmediate(gameObject);
    }
}
