using UnityEngine;

/// <summary>The book: big titles, then little titles, then story data and the collected heroes; the back key steps back through those pages.</summary>
public class VientianeBookWnd : GeneralWnd<VientianeBookWnd>
{
    public GameObject m_BigTitle;
    public GameObject m_LittleTitle;
    public GameObject m_StoryData;
    public GameObject m_CollectionHero;

    void Start()
    {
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

    private void ShowPage(GameObject page)
    {
        m_BigTitle.SetActive(page == m_BigTitle);
        m_LittleTitle.SetActive(page == m_LittleTitle);
        m_StoryData.SetActive(page == m_StoryData);
        m_CollectionHero.SetActive(page == m_CollectionHero);
    }
}
