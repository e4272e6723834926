/*
 * Represents one story chapter entry in a list: Create loads the prefab, places it, labels it with
 * the chapter number and stores that chapter's quest row. The entry is clickable only when
 * checktask does not exceed the feeling's uTaskProgres; otherwise it is darkened and gets no click
 * handler. A click passes the entry to the ClickObj callback given by the creator.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>
/// 剧情espd的spd类
/// </summary>
public class StoryObj : MonoBehaviour
{

    public ClickObj m_ClickObj;          //点击
    public UISprite m_ObjBg;            //aobj的背景
    public UILabel m_TaskLabel;         //任务文字

    public _QUESTDATA_ m_QuestTask;      //对应的任务为(根据剧情章数确定){基础task+章数 = task对应id}

    //创建对方，设置位置，当前执章数，text，添加点击事件
    public static StoryObj Create(Transform parent, Vector3 pos, ClickObj clickObj, int num, _QUESTDATA_ task, int checktask, DB_HERO_FEELING heroFeeling)
    {
        StoryObj storyObj = GData.dataLoadManager.LoadObject("StoryObj", "ResGUI/HeroWnd/").GetComponent<StoryObj>();
        storyObj.transform.parent = parent;
        storyObj.transform.localPosition = pos;
        storyObj.m_QuestTask = task;
        storyObj.m_ClickObj = clickObj;
        storyObj.m_TaskLabel.text = string.Format(_STRINGDATA_.GetString(3854), num);
        storyObj.name = num.ToString();
        // Progress 2 unlocks entries with checktask up to 2; checktask 3 is blended 70% toward
        // black.
        if (checktask <= heroFeeling.uTaskProgres)
        {
            // Assigned with = rather than +=, so it replaces any handler already on the
            // background.
            UIEventListener.Get(storyObj.m_ObjBg.gameObject).onClick = storyObj.ClickaObj;
        }
        else
        {
            storyObj.m_ObjBg.color = Color.Lerp(Color.white, Color.black, 0.7f);
        }
        NGUITools.SetActive(storyObj.gameObject, true);
        return storyObj;
    }

    private void ClickaObj(GameObject obj)
    {
        if (m_ClickObj != null)
        {
            m_ClickObj(this);
        }
    }

    //定义委托方法，点击PrincessQuestWnd调用的委托
    public delegate void ClickObj(StoryObj storyObj);
}
