/*
 * Shows one hero's name and affection, with a button for each distinct item id the player holds,
 * and sends the tapped item as a gift. SetData fills m_HeroDBData and m_PresentXIDs and hides
 * spare buttons; GivePresent maps the tapped label to its index in that list, so SetData must run
 * first.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>The present choice for one hero: the hero and its affection, and the items the player holds, one to a
/// present button (m_PresentNames); tapping one gives that item to the hero.</summary>
public class GivePresentWnd : GeneralWnd<GivePresentWnd>
{
    public UILabel m_HeroName;
    public UILabel m_LikePoint;
    public UILabel[] m_PresentNames;

    private DB_HERO_DATA m_HeroDBData;
    private List<uint> m_PresentXIDs = new List<uint>();

    public void SetData(DB_HERO_DATA cHeroDBData)
    {
        m_HeroDBData = cHeroDBData;
        _HERODATA_ xmlData = _HERODATA_.GetData(cHeroDBData.uXID);
        m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        DB_HERO_FEELING feeling;
        // No hero data, or no feeling entry for its group id, gives 0.
        int iFavorability = xmlData != null && GData.PlayerParams.m_HeroFeelings.TryGetValue(xmlData.uPicid, out feeling) ? feeling.iFavorability : 0;
        // Shown in tenths: 735 becomes 73.5%, and 0 becomes 0.0%.
        m_LikePoint.text = (iFavorability / 10d).ToString("#0.0") + "%";

        m_PresentXIDs.Clear();
        foreach (DB_ITEM_DATA item in GData.PlayerParams.m_ItemDatas.Values)
        {
            // Each id is taken once however many stacks share it, and ids without item data are
            // skipped, so the name lookup below finds data.
            if (item.uNum > 0 && !m_PresentXIDs.Contains(item.uXID) && _ITEMDATA_.GetData(item.uXID) != null)
            {
                m_PresentXIDs.Add(item.uXID);
            }
        }
        for (int i = 0; i < m_PresentNames.Length; ++i)
        {
            // Held ids beyond the button count get no button.
            bool bUsed = i < m_PresentXIDs.Count;
            m_PresentNames[i].gameObject.SetActive(bUsed);
            if (bUsed)
            {
                m_PresentNames[i].text = _ITEMDATA_.GetData(m_PresentXIDs[i]).pName + " x" + GData.PlayerParams.GetItemNum(m_PresentXIDs[i]);
                UIEventListener.Get(m_PresentNames[i].gameObject).onClick = GivePresent;
            }
        }
    }

    private void GivePresent(GameObject go)
    {
        int index = System.Array.IndexOf(m_PresentNames, go.GetComponent<UILabel>());
        _HERODATA_ xmlData = m_HeroDBData != null ? _HERODATA_.GetData(m_HeroDBData.uXID) : null;
        // A label not in the array, an index past the list, or missing hero data sends nothing.
        if (index < 0 || index >= m_PresentXIDs.Count || xmlData == null)
        {
            return;
        }
        // As with the interactions, the server is sent the hero's group id (uPicid).
        NetworkTask.PostPacket(new C2M_GivePresentToHero { uXID = xmlData.uPicid, uItemXID = m_PresentXIDs[index] });
    }
}
