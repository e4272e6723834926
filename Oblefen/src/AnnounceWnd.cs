using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>The announcements: the pages the server last sent (M2C_LoadAnnounces), one link a line.</summary>
public class AnnounceWnd : MonoBehaviour
{
    public static DB_Announces_DATA[] m_Announces = new DB_Announces_DATA[0];

    public UILabel m_Content;

    /// <summary>Showing shows the pages held and asks the server for the current ones.</summary>
    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (bShow)
        {
            UpdateData();
            NetworkTask.PostPacket(new C2M_LoadAnnounces());
        }
    }

    public void UpdateData()
    {
        string pText = string.Empty;
        foreach (DB_Announces_DATA data in m_Announces)
        {
            if (pText != string.Empty)
                pText += "\n";
            pText += data.pUrl;
        }
        m_Content.text = pText;
    }
}
