using TELRELIN;
using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

namespace Oblefen.Tasks
{
    public partial class MainTask
    {
        #region Main screen
        /// <summary>The new-mail and guild counts go to the main window's badges.</summary>
        public void M2C_GetCountByBtnMenuWnd(ProtocolBase protocol)
        {
            M2C_GetCountByBtnMenuWnd msg = new M2C_GetCountByBtnMenuWnd();
            msg.Unpack(protocol.Data);
            if (MainScreen.self != null)
                MainScreen.self.UpdateCount(msg);
        }

        /// <summary>The announcements are kept for the announcement window, and an open one shows them.</summary>
        public void M2C_LoadAnnouncesFunc(M2C_LoadAnnounces msg)
        {
            AnnounceWnd.m_Announces = msg.Announces;
            if (MainScreen.self != null && MainScreen.self.m_AnnounceWnd != null)
                MainScreen.self.m_AnnounceWnd.UpdateData();
        }

        public void M2C_MARQUEE_DATAFunc(M2C_MARQUEE_DATA msg)
        {
            if (MarqueeWnd.m_Self != null && msg.pMessage != string.Empty)
                MarqueeWnd.m_Self.AddMessage(msg.pMessage);
        }

        public void M2C_GetVariousInfoFunc(M2C_GetVariousInfo msg)
        {
            if (VariousInfoWnd.m_Self != null)
                VariousInfoWnd.m_Self.UpdateData();
        }
        #endregion

        #region Mail
        /// <summary>Result 0: the mail is gone, so its row leaves the open mailbox.</summary>
        public void M2C_DeleteMail(ProtocolBase protocol)
        {
            M2C_DeleteMail msg = new M2C_DeleteMail();
            msg.Unpack(protocol.Data);
            if (msg.result == 0 && MainScreen.self.m_MailWnd != null)
                MainScreen.self.m_MailWnd.RemoveMail(msg.lID);
        }
        #endregion

        #region Social network, codes
        /// <summary>The share's outcome goes to the callback FBShareMessage was given.</summary>
        public void M2C_FBShareFunc(M2C_FBShare msg)
        {
            if (FBImplement.m_self != null && FBImplement.m_self.m_ShareDelegate != null)
                FBImplement.m_self.m_ShareDelegate(msg.result == 0);
        }

        /// <summary>An accepted invite code brings its reward by mail: the mail badge is asked for again.</summary>
        public void M2C_EnterInviteRewardCode(ProtocolBase protocol)
        {
            M2C_EnterInviteRewardCode msg = new M2C_EnterInviteRewardCode();
            msg.Unpack(protocol.Data);
            if (msg.result == 0)
            {
                string pReadTime = PlayerPrefs.GetString("GuildIsReadTime");
                NetworkTask.PostPacket(new C2M_GetCountByBtnMenuWnd
                {
                    lIsReadTime = pReadTime != string.Empty ? System.Convert.ToInt64(pReadTime) : 0
                });
            }
        }

        /// <summary>The new continue (account transfer) code is shown to the player.</summary>
        public void M2C_ProduceContinueCode(ProtocolBase protocol)
        {
            M2C_ProduceContinueCode msg = new M2C_ProduceContinueCode();
            msg.Unpack(protocol.Data);
            if (msg.result == 0)
                MainScreen.SendNote(msg.pCode);
        }
        #endregion
    }
}
