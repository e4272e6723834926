/*
 * Shows the player's name, login id, level and VIP level. Showing the window refreshes the labels
 * from GData.PlayerParams, while hiding it leaves them as they were.
 */
using UnityEngine;

/// <summary>The player's account information (name, id, level, VIP), refreshed by M2C_GetVariousInfo.</summary>
public class VariousInfoWnd : GeneralWnd<VariousInfoWnd>
{
    public UILabel m_Name;
    public UILabel m_LoginID;
    public UILabel m_Level;
    public UILabel m_VIPLevel;

    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
            UpdateData();
    }

    public void UpdateData()
    {
        m_Name.text = GData.PlayerParams.m_SelfData.pName;
        m_LoginID.text = GData.PlayerParams.m_SelfData.login_id.ToString();
        m_Level.text = GData.PlayerParams.m_SelfData.nLevel.ToString();
        // The VIP level comes from the PlayerParamsClient extension, which adds the client's
        // country.
        m_VIPLevel.text = GData.PlayerParams.GetVIPLevel().ToString();
    }
}
