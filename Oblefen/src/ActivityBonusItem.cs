/*
 * Builds one clickable reward entry for an activity list. Create loads the prefab under parent and
 * shows the icon of the item found by xid and the formatted point value. It also stores
 * iReturnValue and func, shows the claimed marker when isGet is true, and routes clicks to
 * OnGetItemData. A click on an unclaimed entry passes the stored value back through func; a click
 * on a claimed one only shows an alert.
 */
using TELRELIN;
using TELRELIN.GameData;
using UnityEngine;

public class ActivityBonusItem : MonoBehaviour
{
    public delegate void GetItemDataDelegate(int id);

    public UISprite m_ItemPic;
    public UILabel m_PointLabel;
    public GameObject m_IsGetItemPic;
    public int m_ReturnValue;
    public GetItemDataDelegate GetItemData;     //获取物品
    /// <summary>
    /// 被点击领取
    /// </summary>
    public void OnGetItemData(GameObject Obj)
    {
        // The active state of the claimed marker, set from isGet in Create, acts as the claimed
        // flag, so a claimed entry never reaches the callback.
        if (m_IsGetItemPic.activeSelf)          //怕 活动结束后被领取 强悍
        {                                       //这里说明已经领了
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8925), (AlertWnd.OnCallBack)null, false);
            return;
        }
        // Without a registered callback the click is silently ignored.
        if (GetItemData != null)
        {
            GetItemData(m_ReturnValue);
        }
    }

    /// <summary>
    /// 加载与设置
    /// </summary>
    public static ActivityBonusItem Create(Transform parent, Vector3 pos, int iReturnValue, uint xid, int point, bool isGet, GetItemDataDelegate func)
    {
        ActivityBonusItem mActivityBonusItem = GData.dataLoadManager.LoadObject("ActivityBonusItem", "ResGUI/MapWnd/").GetComponent<ActivityBonusItem>();
        mActivityBonusItem.transform.parent = parent;
        mActivityBonusItem.transform.localPosition = pos;
        mActivityBonusItem.m_ReturnValue = iReturnValue;
        //从缓存里读取一下物品信息
        _ITEMDATA_ tempItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(xid);
        mActivityBonusItem.m_ItemPic.LoadAndSetIconExbyItemIcon(tempItemData.pIcon, tempItemData.pPath);
        // The point value fills the placeholder of a localized format string.
        mActivityBonusItem.m_PointLabel.text = string.Format(_STRINGDATA_.GetString(8922), point);
        mActivityBonusItem.GetItemData = func;
        // Assigning onClick replaces any handler already set on this object rather than adding to
        // it.
        UIEventListener.Get(mActivityBonusItem.gameObject).onClick = mActivityBonusItem.OnGetItemData;
        // This lets drags that start on the item scroll the enclosing NGUI panel.
        mActivityBonusItem.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(mActivityBonusItem.gameObject, true);
        mActivityBonusItem.m_IsGetItemPic.SetActive(isGet);
        return mActivityBonusItem;
    }
}
