/*
 * SetData rebuilds the chapter list for one hero. It destroys the old rows, finds the hero's group
 * by its picture id, and adds one StoryObj per quest in the group's run of quest ids. Every row
 * gets the player's feeling record for that group. Clicking a row calls PlayStory, which loads the
 * talk window under MainScreen when there is none and plays the chapter's closing talk.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>The chapters of a hero's favour story; a cleared chapter plays its closing talk again.</summary>
public class FavorabilityStoryReviewWnd : GeneralWnd<FavorabilityStoryReviewWnd>
{
    public UIGrid m_Grid;

    private List<StoryObj> m_StoryObjs = new List<StoryObj>();

    public void SetData(DB_HERO_DATA cHeroDBData)
    {
        foreach (StoryObj obj in m_StoryObjs)
        {
            // DestroyImmediate removes the old rows at once, before the grid is laid out again
            // below.
            DestroyImmediate(obj.gameObject);
        }
        m_StoryObjs.Clear();

        _HERODATA_ xmlData = _HERODATA_.GetData(cHeroDBData.uXID);
        _HEROGROUPDATA_ groupData = xmlData != null ? _HEROGROUPDATA_.GetData(xmlData.uPicid) : null;
        // A hero with no group, or a group whose quest id is 0, has no story, so the list stays
        // empty.
        if (groupData == null || groupData.uHeroQuestID == 0)
        {
            return;
        }
        DB_HERO_FEELING feeling;
        if (!GData.PlayerParams.m_HeroFeelings.TryGetValue(xmlData.uPicid, out feeling))
        {
            // A hero without a feeling record gets a fresh one, so its rows can still be built.
            feeling = new DB_HERO_FEELING();
        }
        // The chapters are the quests uHeroQuestID, uHeroQuestID + 1, ... for as long as the table has them.
        for (int i = 0; ; ++i)
        {
            _QUESTDATA_ quest = _QUESTDATA_.GetData(groupData.uHeroQuestID + (uint)i);
            if (quest == null)
            {
                break;
            }
            // Chapters are numbered from 1: the quest uHeroQuestID + 2 is chapter 3.
            m_StoryObjs.Add(StoryObj.Create(m_Grid.transform, new Vector3(0, 0, -5), PlayStory, i + 1, quest, i + 1, feeling));
        }
        m_Grid.Reposition();
    }

    private void PlayStory(StoryObj storyObj)
    {
        if (storyObj.m_QuestTask.uEDTalk == 0)
        {
            // A chapter whose uEDTalk is 0 has no closing talk and plays nothing.
            return;
        }
        // The talk window is kept on MainScreen and reused, so it is loaded only while that field
        // is null.
        if (MainScreen.self.m_TalkWnd == null)
        {
            MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
            MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
            NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
        }
        MainScreen.self.m_TalkWnd.ObjShow(true);
        MainScreen.self.m_TalkWnd.PrincessTalkPlay(storyObj.m_QuestTask.uEDTalk, false);
    }
}
