using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Social screen. Its guild button leads to the player's guild, or to the guild list while the
/// player has none or it is not known yet (the list's reply tells it). m_Cut is set when the screen
/// was opened only to go straight into the guild.
/// </summary>
public class SocialWnd : MonoBehaviour
{
    public MenuBtn01 m_MyGuildBtn;
    public GuildListWnd m_GuildListWnd;
    public bool m_Cut = false;

    void Start()
    {
        UIEventListener.Get(m_MyGuildBtn.gameObject).onClick += EnterGuildWnd;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            // The guild button is marked new while applications or unread guild messages wait.
            if (MainScreen.self.m_GuildApplyNum > 0 || MainScreen.self.m_NoReadGuildMsgCount > 0)
                m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
            else
                m_MyGuildBtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void EnterGuildWnd(GameObject obj)
    {
        if (GData.PlayerParams.m_GuildInfo != null && GData.PlayerParams.m_GuildInfo.lGid != 0)
        {
            // The guild and the player's place in it load first; M2C_EnterGuild opens the guild.
            NetworkTask.PostPacket(new C2M_EnterGuild());
            return;
        }

        if (m_GuildListWnd == null)
        {
            m_GuildListWnd = GData.dataLoadManager.LoadObject("GuildListWnd", "ResGUI/SocialWnd/").GetComponent<GuildListWnd>();
            m_GuildListWnd.transform.parent = transform;
            m_GuildListWnd.transform.localPosition = new Vector3(0, 0, -50);
        }
        NGUITools.SetActive(m_GuildListWnd.gameObject, true);
        m_GuildListWnd.m_CreateGuildBtn.gameObject.SetActive(GData.PlayerParams.m_GuildInfo == null || GData.PlayerParams.m_GuildInfo.lGid == 0);
        NetworkTask.PostPacket(new C2M_GetGuildList());
    }

    /// <summary>Opens the player's guild screen (it replaces this screen).</summary>
    public void OpenGuildWnd()
    {
        MainScreen.self.OpenGuildWnd();
    }

    /// <summary>Click form: the shortcut entry is over once the guild opens.</summary>
    public void OpenGuildWnd(GameObject obj)
    {
        m_Cut = false;
        OpenGuildWnd();
    }
}
