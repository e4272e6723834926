using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The bag: every owned item stack as an icon. A click opens the item's detail popup; the combine
/// button opens the crafting window.
/// </summary>
public class ItemMenu : MonoBehaviour
{
    public UIGrid m_Grid;
    public UILabel m_ItemCount;
    public GameObject m_CombineBtn;

    void Start()
    {
        UIEventListener.Get(m_CombineBtn).onClick = MainScreen.self.CreateAndOpenCombineWnd;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
        {
            UpdateItemList();
        }
    }

    /// <summary>
    /// Rebuilds the icons from the player's items, ordered by item id.
    /// </summary>
    public void UpdateItemList()
    {
        for (int i = m_Grid.transform.childCount - 1; i >= 0; --i)
        {
            GameObject.DestroyImmediate(m_Grid.transform.GetChild(i).gameObject);
        }

        foreach (DB_ITEM_DATA itemDBData in GData.PlayerParams.m_ItemDatas.Values.OrderBy(item => item.uXID))
        {
            ItemObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), itemDBData, ClickItem, null);
        }
        m_Grid.Reposition();

        m_ItemCount.text = GData.PlayerParams.GetItemHoldOn() + "/" + GData.PlayerParams.GetItemLimit();
    }

    void ClickItem(ItemObj Obj)
    {
        ItemDataWnd itemDataWnd = ItemDataWnd.Create(transform, new Vector3(0f, 0f, -300f));
        itemDataWnd.SetData(Obj.m_ItemDBData);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.ITEM_DATA_WND);
    }
}
