/*
 * SetRankUpHero is the one place that binds a hero. The select window's callback passes it the
 * first picked hero, and RankUp posts a request with that hero's unique id. The need list comes
 * from the hero's table entry: each rank-up item is paired with its required count by index and
 * shown as held/needed. ResetParticle places the bound hero's face effect under the face sprite's
 * parent.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>Rank-up of one hero: shows the hero, the hero it becomes and the items it needs; the hero can be picked from the list; the rank-up button sends it.</summary>
public class HeroRankUpWnd : GeneralWnd<HeroRankUpWnd>
{
    public UISprite m_HeroFace;
    public UILabel m_HeroName;
    public UILabel m_RankUpHeroName;
    public UILabel m_NeedItems;
    public GameObject m_SelectBtn;
    public GameObject m_RankUpBtn;

    public AlertHeroSelectWnd m_SelectWnd;

    private DB_HERO_DATA m_RankUpHeroDBData;

    void Start()
    {
        UIEventListener.Get(m_SelectBtn).onClick += OpenSelectWnd;
        UIEventListener.Get(m_RankUpBtn).onClick += RankUp;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(1511, "mainscreen_title_blue", "mainscreen_bg", "ui01");
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void SetRankUpHero(DB_HERO_DATA heroDBData)
    {
        m_RankUpHeroDBData = heroDBData;
        // A null hero clears the three labels and returns before ResetParticle, so the face effect
        // is left as it was.
        if (heroDBData == null)
        {
            m_HeroName.text = string.Empty;
            m_RankUpHeroName.text = string.Empty;
            m_NeedItems.text = string.Empty;
            return;
        }
        // ProtoHero wraps the record; its XmlData is the hero's table entry, which supplies the
        // names and the rank-up items.
        ProtoHero pHero = new ProtoHero(heroDBData);
        m_HeroName.text = pHero.XmlData.pName;
        _HERODATA_ rankUpData = _HERODATA_.GetData(pHero.XmlData.uRankUp);
        m_RankUpHeroName.text = rankUpData != null ? rankUpData.pName : string.Empty;

        List<string> needItems = new List<string>();
        for (int i = 0; i < pHero.XmlData.uRankUpItems.Length; ++i)
        {
            _ITEMDATA_ itemData = _ITEMDATA_.GetData(pHero.XmlData.uRankUpItems[i]);
            // Items missing from the item table get no line.
            if (itemData == null)
            {
                continue;
            }
            // Counts pair with items by index, and an item with no count needs 0. For example,
            // items [A, B] with counts [3] show A as held/3 and B as held/0.
            int nNeed = i < pHero.XmlData.nRankUpItemNum.Length ? pHero.XmlData.nRankUpItemNum[i] : 0;
            needItems.Add(itemData.pName + " " + GData.PlayerParams.GetItemNum(itemData.id) + "/" + nNeed);
        }
        m_NeedItems.text = string.Join("\n", needItems.ToArray());
        ResetParticle();
    }

    public DB_HERO_DATA GetRankUpHeroData()
    {
        return m_RankUpHeroDBData;
    }

    public void ResetParticle()
    {
        if (m_RankUpHeroDBData == null)
        {
            return;
        }
        HeroDetailWnd.SetFaceEffect(_HERODATA_.GetData(m_RankUpHeroDBData.uXID), m_HeroFace.transform.parent, new Vector3(0, -125, 0));
    }

    private void RankUp(GameObject go)
    {
        if (m_RankUpHeroDBData == null)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_RankUp { lUniqID = m_RankUpHeroDBData.lUniqID });
    }

    private void OpenSelectWnd(GameObject go)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ALERT_HERO_SELECT);
        // The picker uses the rank-up filter and hands its choice to SelectHero. The back-key
        // entry is added before the picker is created.
        m_SelectWnd = AlertHeroSelectWnd.Create(transform, new Vector3(0f, 0f, -200f), HeroSelectWnd.WndSize.ROWS_4, 1, HeroSelectWnd.HeroNumType.TYPE_D, SelectHero, HeroSelectWnd.FilterType.RANKUP);
    }

    private void SelectHero(List<DB_HERO_DATA> list)
    {
        // Only the first picked hero is used; an empty pick leaves the bound hero unchanged.
        if (list.Count > 0)
        {
            SetRankUpHero(list[0]);
        }
    }
}
