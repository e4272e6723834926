/*
 * Loads a hero portrait prefab under parent at pos and shows the icon named by xid, then activates
 * it.
 */
using UnityEngine;
using TELRELIN;

public class ActivityHeroObj : MonoBehaviour {

    public UISprite m_HeroPic;
    /// <summary>
    /// 加载与设置
    /// </summary>
    public static ActivityHeroObj Create(Transform parent, Vector3 pos, uint xid)
    {
        ActivityHeroObj mActivityHeroObj = GData.dataLoadManager.LoadObject("ActivityHeroObj", "ResGUI/MapWnd/").GetComponent<ActivityHeroObj>();
        mActivityHeroObj.transform.parent = parent;
        mActivityHeroObj.transform.localPosition = pos;
        // The xid, as decimal text, selects the icon within the given atlas and path.
        mActivityHeroObj.m_HeroPic.SetIconEx(xid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, true);
        NGUITools.SetActive(mActivityHeroObj.gameObject, true);
        return mActivityHeroObj;
    }
}
