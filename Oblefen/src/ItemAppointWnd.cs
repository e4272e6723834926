/*
 * Lets the player choose one item from an appoint item box and claim it. Start checks that
 * ItemDataWnd has an item selected, builds the grid and wires the buttons. UpdateItemData clears
 * the grid and reads the box's special-item record. It then creates an ItemAppointObj for each
 * nonzero id and leaves their placement to UIGrid. ClickItem moves the highlight and updates the
 * name and description. Receive posts a use-box packet with the chosen id; cancel runs the main
 * screen's back action.
 */
using GameData = TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Collections.Generic;
using UnityEngine;

public class ItemAppointWnd : GeneralWnd<ItemAppointWnd>
{

    public UILabel m_ItemName;
    public UILabel m_ItemDetail;
    public UIGrid m_Grid;
    public GameObject m_ReceiveButton;
    public GameObject m_CancelButton;
    public ItemAppointObj m_Target = null;
    public DB_ITEM_DATA m_ItemDBData = null;
    public List<ItemAppointObj> m_ItemObjList = new List<ItemAppointObj>();
    public uint m_CheckID = 0;
    public uint m_ChoiceItemID = 0;

    // Use this for initialization
    void Start()
    {
        // With no box item selected, Start shows an alert and returns before building the grid or
        // attaching any button handler.
        if (ItemDataWnd.m_Self.m_ItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), GameData._STRINGDATA_.GetString(8707), null, false);
            return;
        }
        UpdateItemData();

        if (m_CancelButton != null)
            UIEventListener.Get(m_CancelButton.gameObject).onClick = CloseAppointWnd;
        if (m_ReceiveButton != null)
            UIEventListener.Get(m_ReceiveButton.gameObject).onClick = UseAppoitItemBox;
    }
    void CloseAppointWnd(GameObject obj)
    {
        // Closing goes through the main screen's back-key playback and does not destroy this
        // window directly.
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    void UseAppoitItemBox(GameObject obj)
    {
        // No packet is sent until an item is chosen, which UpdateItemData normally does with the
        // first entry.
        if (m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), GameData._STRINGDATA_.GetString(8707), null, false);
            return;
        }
        NetworkTask.PostPacket(new C2M_UseAppointItemBox()
        {
            AppointItemBoxID = ItemDataWnd.m_Self.m_ItemID,
            ChoiceItemID = m_ChoiceItemID
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateItemData()
    {
        if (m_Grid.transform.childCount != 0)
        {

            // Unity's Destroy takes effect only at the end of the frame, so childCount stays
            // stable during this loop. DetachChildren then removes the children from the grid at
            // once, so the new layout ignores them.
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                var obj = m_Grid.transform.GetChild(i).gameObject;
                Destroy(obj);
            }
            m_Grid.gameObject.transform.DetachChildren();
        }
        m_ItemObjList.Clear();

        var itemData = GameData._ITEMDATA_.GetData(GeneralWnd<ItemDataWnd>.m_Self.m_ItemID);

        var spitemData = GameData._SPECIALITEMDATA_.GetData((uint)itemData.nSPVal);

        // Counts the objects created, starting at 1, so only the first nonzero id matches count 1.
        var count = 1;

        foreach (var item in spitemData.nItem)
        {
            if (item == 0)
            {
                continue;
            }

            // Every object is created at the same position; the grid reposition below spreads them
            // out.
            var obj = ItemAppointObj.Create(m_Grid.transform, new Vector3(-232, 108, -1), item, ClickItem);
            m_ItemObjList.Add(obj);

            // The first nonzero item is highlighted and described. m_ChoiceItemID is set to it
            // here, and ClickItem changes it when the player clicks.
            if (count == 1)
            {
                m_Target = obj;
                m_ChoiceItemID = m_Target.m_ItemID;
                m_Target.Select();
                var choiceData = GameData._ITEMDATA_.GetData(m_Target.m_ItemID);
                m_ItemName.text = choiceData.pName;
                m_ItemDetail.text = choiceData.pComment;
            }

            count++;
        }


        // Asks UIGrid to lay out its children again, ordered by object name, which is the item id
        // as text.
        m_Grid.repositionNow = true;
        m_Grid.sorted = true;
    }

    void ClickItem(ItemAppointObj Obj)
    {
        // m_Target can be null if no item has been highlighted yet.
        if (m_Target != null)
        {
            m_Target.CancelSelect();
        }
        m_Target = Obj;

        m_ChoiceItemID = m_Target.m_ItemID;

        m_Target.Select();

        var itemData = GameData._ITEMDATA_.GetData(m_Target.m_ItemID);
        m_ItemName.text = itemData.pName;
        m_ItemDetail.text = itemData.pComment;
    }
}
