/*
 * Shows one workshop tech's name, level and value, and keeps that tech's id. The research button
 * then sends C2M_TechResearch for it, and the cancel button only hides the panel.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>Panel of one tech (name, level and value) opened from the workshop's list; its button researches the tech.</summary>
public class WorkShopMenu : MonoBehaviour
{
    public GameObject m_CancelBtn;
    public GameObject m_ResearchBtn;
    public UILabel m_NameLabel;
    public UILabel m_ValueLabel;
    private uint m_uTechID;

    void Start()
    {
        UIEventListener.Get(m_CancelBtn).onClick += OnClickCancel;
        UIEventListener.Get(m_ResearchBtn).onClick += OnClickResearch;
    }

    public void Open(_WORKSHOPDATA_ techData)
    {
        // The id is stored because the research click has no tech data of its own; it always names
        // the last tech opened.
        m_uTechID = techData.id;
        // The level is 1 once the tech is researched, else 0 (WorkShopWnd.GetLevel), formatted
        // through string 179.
        m_NameLabel.text = techData.pName + " " + string.Format(_STRINGDATA_.GetString(179), WorkShopWnd.GetLevel(techData));
        m_ValueLabel.text = techData.fValue.ToString();
        gameObject.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.WORKSHOP_MENU_WND);
    }

    void OnClickResearch(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_TechResearch { uTechID = m_uTechID });
    }

    public void OnClickCancel(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}
