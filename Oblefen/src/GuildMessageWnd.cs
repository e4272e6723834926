using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.ChatServer;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Guild message board: the messages known so far, oldest first, with the input field for a new
/// message and its send button, and a button shown while older messages can still be fetched.
/// Opening it fetches the latest messages.
/// </summary>
public class GuildMessageWnd : GeneralWnd<GuildMessageWnd>
{
    public UILabel m_MsgLabel;
    public UIInput m_MsgInput;
    public GameObject m_MoreMsgBtn;
    public GameObject m_SendBtn;

    List<GuildMsgObj> m_GuildMsgs = new List<GuildMsgObj>();

    void Start()
    {
        UIEventListener.Get(m_SendBtn).onClick += OnSendMsg;
        UIEventListener.Get(m_MoreMsgBtn).onClick += OnMoreMsg;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            // Opening the board reads the waiting messages.
            MainScreen.self.m_NoReadGuildMsgCount = 0;
            ShowMsgs();
            GetOldMsg(0);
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

    /// <summary>Asks for the messages before lTime (0: the latest).</summary>
    void GetOldMsg(long lTime)
    {
        C2M_GetOldGuildMsg packet = new C2M_GetOldGuildMsg();
        packet.lTime = lTime;
        NetworkTask.PostPacket(packet);
    }

    void OnMoreMsg(GameObject obj)
    {
        GetOldMsg(m_GuildMsgs.Count > 0 ? m_GuildMsgs[0].lTime : 0);
    }

    /// <summary>An empty message is not sent; the server refuses the others it cannot take.</summary>
    void OnSendMsg(GameObject obj)
    {
        string pMessage = m_MsgInput.text;
        if (pMessage == string.Empty)
            return;
        C2M_SendGuildMsg packet = new C2M_SendGuildMsg();
        packet.pMessage = pMessage;
        NetworkTask.PostPacket(packet);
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
