using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>The write panel of the mailbox: sends a title and content to m_TarLoginID.</summary>
public class MailWrite : MailShow
{
    public UILabel m_Receiver;
    public UIInput m_Title;
    public UIInput m_Content;
    public GameObject m_Send;

    [HideInInspector]
    public MailWnd m_MailWnd;
    public long m_TarLoginID = 0;

    void Start()
    {
        UIEventListener.Get(m_Send).onClick += ClickSend;
    }

    public void ResetAll()
    {
        m_TarLoginID = 0;
        m_Receiver.text = string.Empty;
        m_Title.text = string.Empty;
        m_Content.text = string.Empty;
    }

    /// <summary>Needs a receiver and a title; text with filtered words is not sent.</summary>
    void ClickSend(GameObject obj)
    {
        if (m_TarLoginID == 0 || m_Title.text == string.Empty)
            return;
        if (Utility.IsSQLFilterWord(m_Title.text) || Utility.IsSQLFilterWord(m_Content.text))
        {
            MainScreen.SendNote(52);
            return;
        }
        NetworkTask.PostPacket(new C2M_SendMail
        {
            lTarLoginID = m_TarLoginID,
            pTitle = m_Title.text,
            pContent = m_Content.text,
        });
    }
}
