/*
 * Shows the name and value of the workshop tech that the caller passes to Open. Opening also adds
 * the panel to the main screen's back-key stack, and the cancel button only hides it.
 */
using UnityEngine;
using TELRELIN.GameData;

/// <summary>Panel of one guild tech (name and value) opened from the guild workshop's list.</summary>
public class GuildWorkShopMenu : MonoBehaviour
{
    public GameObject m_CancelBtn;
    public UILabel m_NameLabel;
    public UILabel m_ValueLabel;

    void Start()
    {
        UIEventListener.Get(m_CancelBtn).onClick += OnClickCancel;
    }

    public void Open(_WORKSHOPDATA_ techData)
    {
        m_NameLabel.text = techData.pName;
        m_ValueLabel.text = techData.fValue.ToString();
        gameObject.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_WORKSHOP_MENU_WND);
    }

    public void OnClickCancel(GameObject obj)
    {
        gameObject.SetActive(false);
    }
}
