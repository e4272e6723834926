/*
 * Create builds the window through GeneralWnd under the given parent. The caller then sets the
 * title and passes item ids to SetData, which adds one icon per id to the grid and lays the grid
 * out. A click on the background closes the window by playing back the main screen's back-key
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the items a map drops, under the map's name.
/// </summary>
public class ItemListWnd : GeneralWnd<ItemListWnd>
{
    public UILabel m_Title;
    public UIGrid m_Grid;
    public GameObject m_BackgroundClick;

    void Start()
    {
        // Assigning with = replaces any click handler already on the listener.
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
    }

    public static ItemListWnd Create(Transform Parent, Vector3 Pos)
    {
        ItemListWnd script = GeneralWnd<ItemListWnd>.Create("ItemListWnd", "ResGUI/ItemWnd/");
        script.transform.parent = Parent;
        script.transform.localPosition = Pos;
        NGUITools.SetActive(script.gameObject, true);
        return script;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public void SetData(List<uint> itemIDs)
    {
        foreach (uint itemID in itemIDs)
        {
            ItemAppointObj.Create(m_Grid.transform, Vector3.zero, itemID, null);
        }
        m_Grid.Reposition();
    }

    public void SetTitleLabel(string pTitle)
    {
        m_Title.text = pTitle;
    }

    void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }
}
