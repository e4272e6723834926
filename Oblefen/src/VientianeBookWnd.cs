using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using UnityEngine;

/// <summary>The book: big titles, then little titles, then story data and the collected heroes; the back key steps back through those pages.
/// The collected heroes (m_CollectionHeroBtn) are every hero picture of the book by its number, four to a HeroFourObj row.</summary>
public class VientianeBookWnd : GeneralWnd<VientianeBookWnd>
{
    public GameObject m_BigTitle;
    public GameObject m_LittleTitle;
    public GameObject m_StoryData;
    public GameObject m_CollectionHero;
    public GameObject m_CollectionHeroBtn;
    public Transform m_CollectionHeroGrid;

    private List<HeroFourObj> m_HeroFourObjs = new List<HeroFourObj>();

    void Start()
    {
        UIEventListener.Get(m_CollectionHeroBtn).onClick += OpenCollectionHero;
        OpenBigTitleForBackKeys();
    }

    /// <summary>Back from the collected heroes to the story data.</summary>
    public void OpenStoryDataWndForBackKeys()
    {
        ShowPage(m_StoryData);
    }

    /// <summary>Back from the little titles to the big ones.</summary>
    public void OpenBigTitleForBackKeys()
    {
        ShowPage(m_BigTitle);
    }

    private void OpenCollectionHero(GameObject go)
    {
        ShowPage(m_CollectionHero);
        if (m_HeroFourObjs.Count == 0)
        {
            // Pictures with a hero and a book number; 0 leaves a slot of the last row empty.
            uint[] picIDs = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList()
                .Where(g => g.uHeroNo != 0 && _GAMEDATA_<uint, _HERODATA_>.GetData(g.uHeroXID) != null)
                .OrderBy(g => g.uHeroNo).ThenBy(g => g.id).Select(g => g.id).ToArray();
            for (int i = 0; i < picIDs.Length; i += 4)
            {
                HeroFourObj row = HeroFourObj.Create(m_CollectionHeroGrid, new Vector3(0f, -(i / 4) * 200f, 0f), picIDs[i],
                    i + 1 < picIDs.Length ? picIDs[i + 1] : 0, i + 2 < picIDs.Length ? picIDs[i + 2] : 0, i + 3 < picIDs.Length ? picIDs[i + 3] : 0);
                row.SetData();
                m_HeroFourObjs.Add(row);
            }
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.VIENTIANEBOOK_WND, BackKeys.BackBtnType.COLLECTIONHERO_WND);
    }

    private void ShowPage(GameObject page)
    {
        m_BigTitle.SetActive(page == m_BigTitle);
        m_LittleTitle.SetActive(page == m_LittleTitle);
        m_StoryData.SetActive(page == m_StoryData);
        m_CollectionHero.SetActive(page == m_CollectionHero);
    }
}
