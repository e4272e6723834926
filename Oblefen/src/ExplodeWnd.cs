/*
 * The select button opens a hero picker whose callback hands the choice to SetExplodeHero. That
 * method fills the name, clears the item text and asks the server what the hero breaks into; the
 * item list is then filled through SetExplodeItems. The explode button sends the stored hero's
 * unique id, and it does nothing while no hero is set.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>Breaks one hero up into items: shows the hero picked (from the list) and the items it gives (asked of the
/// server when a hero is picked); the explode button sends the hero.</summary>
public class ExplodeWnd : GeneralWnd<ExplodeWnd>
{
    public UILabel m_HeroName;
    public UILabel m_ExplodeItems;
    public GameObject m_SelectBtn;
    public GameObject m_ExplodeBtn;

    public AlertHeroSelectWnd m_SelectWnd;

    private DB_HERO_DATA m_ExplodeHeroDBData;

    void Start()
    {
        UIEventListener.Get(m_SelectBtn).onClick += OpenSelectWnd;
        UIEventListener.Get(m_ExplodeBtn).onClick += Explode;
    }

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public void SetExplodeHero(DB_HERO_DATA heroDBData)
    {
        m_ExplodeHeroDBData = heroDBData;
        // A null hero clears the name and sends no request, so SetExplodeHero(null) resets the
        // window.
        _HERODATA_ xmlData = heroDBData != null ? _HERODATA_.GetData(heroDBData.uXID) : null;
        m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        // The old items are cleared at once, so a previous hero's list is not shown while the new
        // request is out.
        m_ExplodeItems.text = string.Empty;
        if (heroDBData != null)
        {
            NetworkTask.PostPacket(new C2M_GetExplodeData { lUniqID = heroDBData.lUniqID });
        }
    }

    public DB_HERO_DATA GetExplodeHeroData()
    {
        return m_ExplodeHeroDBData;
    }

    /// <summary>Lists the items (name x count) that the hero breaks into.</summary>
    public void SetExplodeItems(DB_ITEM_DATA[] itemDatas)
    {
        List<string> items = new List<string>();
        foreach (DB_ITEM_DATA item in itemDatas)
        {
            _ITEMDATA_ itemData = _ITEMDATA_.GetData(item.uXID);
            // A missing table row shows the raw id instead: id 3001 with count 2 gives "3001 x2".
            items.Add((itemData != null ? itemData.pName : item.uXID.ToString()) + " x" + item.uNum);
        }
        m_ExplodeItems.text = string.Join("\n", items.ToArray());
    }

    private void Explode(GameObject go)
    {
        if (m_ExplodeHeroDBData == null)
        {
            return;
        }
        // The packet takes an array of ids, and this window sends one.
        NetworkTask.PostPacket(new C2M_Explode { lUniqID = new long[] { m_ExplodeHeroDBData.lUniqID } });
    }

    private void OpenSelectWnd(GameObject go)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        // The picker's answer comes back to SelectHero.
        m_SelectWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, SelectHero, HeroSelectWnd.FilterType.EXPLODE);
    }

    private void SelectHero(List<DB_HERO_DATA> list)
    {
        // An empty list leaves the current hero as it is.
        if (list.Count > 0)
        {
            SetExplodeHero(list[0]);
        }
    }
}
