/*
 * Builds the help list. Init loads every help record from key 0 to the largest key, creates a
 * HelpObj for each one under the table, and repositions the table once all are added.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using UnityEngine;

public class HelpWnd : GeneralWnd<HelpWnd>
{
    public UITable m_Table;
    public List<GameObject> m_HelpObjs;

    public void Init()
    {
        List<_HELPDATA_> Datas = _GAMEDATA_<uint, _HELPDATA_>.RangeData(0, _GAMEDATA_<uint, _HELPDATA_>.GetMaxKey());

        foreach (var data in Datas)
        {
            HelpObj helpObj = GData.dataLoadManager.LoadObject("HelpObj", "ResGUI/SystemSettingWnd/").GetComponent<HelpObj>();
            helpObj.SetData(data);

            // Zero-padded names, e.g. id 7 becomes "007", keep name order equal to numeric order
            // for ids below 1000.
            helpObj.name = data.id.ToString("00#");
            helpObj.transform.parent = m_Table.transform;
            helpObj.transform.localPosition = new Vector3(0, 0, -1);
            helpObj.gameObject.SetActive(true);
            NGUITools.AddWidgetCollider(helpObj.gameObject);
            // Each Init call adds new objects; nothing here clears m_HelpObjs or earlier children.
            m_HelpObjs.Add(helpObj.gameObject);
        }

        // Called once after the loop so the table lays out the entries after each has been sized
        // by SetData.
        m_Table.Reposition();

        MainScreen.self.ChangeTitleAndBg(5511, "mainscreen_title_red", "mainscreen_bg", "ui01");
    }
}
