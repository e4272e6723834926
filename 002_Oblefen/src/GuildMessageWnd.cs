using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.ChatServer;

/// <summary>
/// Guild message board: the messages known so far, oldest first, with the input field for a new
/// message and a button shown while older messages can still be fetched.
/// </summary>
public class GuildMessageWnd : GeneralWnd<GuildMessageWnd>
{
    public UILabel m_MsgLabel;
    public UIInput m_MsgInput;
    public GameObject m_MoreMsgBtn;

    List<GuildMsgObj> m_GuildMsgs = new List<GuildMsgObj>();

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            // Opening the board reads the waiting messages.
            MainScreen.self.m_NoReadGuildMsgCount = 0;
            ShowMsgs();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>The message was sent: the board takes the new messages and the input is emptied.</summary>
    public void ResetAfterSendMsg(GuildMsgObj[] guildMsg)
    {
        AddMsgs(guildMsg);
        m_MsgInput.text = string.Empty;
        ShowMsgs();
    }

    public void AfterGetOldMsg(GuildMsgObj[] guildMsg, bool bMoreMsg)
    {
        AddMsgs(guildMsg);
        m_MoreMsgBtn.SetActive(bMoreMsg);
        ShowMsgs();
    }

    void AddMsgs(GuildMsgObj[] guildMsg)
    {
        foreach (GuildMsgObj msg in guildMsg)
        {
            if (!m_GuildMsgs.Any(m => m.lTime == msg.lTime && m.lAid == msg.lAid))
                m_GuildMsgs.Add(msg);
        }
        m_GuildMsgs.Sort((a, b) => a.lTime.CompareTo(b.lTime));
    }

    void ShowMsgs()
    {
        m_MsgLabel.text = string.Join("\n", m_GuildMsgs.Select(m => m.pName + ": " + m.pMessage).ToArray());
    }
}
