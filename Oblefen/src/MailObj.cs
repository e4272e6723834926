/*
 * One row in the mail list. Init binds it to its MailWnd and list index, and SetData fills its
 * labels from a mail title record. A click on the row asks the window to select that index and
 * posts a C2M_LoadMailData packet with the row's mail id. The check box toggles only its own tick
 * picture.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;

public class MailObj : MonoBehaviour
{
    public UISprite m_BG;
    public GameObject m_NewMail;
    public GameObject m_Check;
    public GameObject m_CheckPic;

    public UILabel m_DateTime;
    public UILabel m_DateRemain;
    public UILabel m_MailTitle;
    public UILabel m_MailType;
    public UILabel m_SenderName;

    public UIDragPanelContents m_DragConent;

    public MailWnd m_MailWnd;
    public int m_nIndex = 0;
    public UISprite m_NewGetSprite;

    public long lMailID = 0;

    void Start()
    {
        UIEventListener.Get(m_Check).onClick += ClickCheck;
        UIEventListener.Get(gameObject).onClick += ClickMail;
    }


    public void Init(int nIndex, MailWnd t_MailWnd)
    {
        m_nIndex = nIndex;
        m_MailWnd = t_MailWnd;
        // Hooking the drag contents to the window's list lets drags that start on this row scroll
        // the mail list.
        m_DragConent.draggablePanel = m_MailWnd.m_MailList;
        if (GData.CheckCountry_CH())
        {
            m_NewGetSprite.LoadAndSetIconExbyAtlas("MapNew_CN", "ui05");
        }
        else
        {
            m_NewGetSprite.LoadAndSetIconExbyAtlas("mail_new", "ui05");
        }
    }


    void ClickCheck(GameObject obj)
    {
        m_CheckPic.SetActive(!m_CheckPic.activeSelf);
    }

    private void OnPressMail(GameObject go, bool state)
    {
    }
    private void ClickMail(GameObject obj)
    {
        // Clicks do nothing while the window is animating or before a positive mail id has been
        // stored by SetData.
        if (m_MailWnd != null && !m_MailWnd.m_bPlayAnim && lMailID > 0)
        {
            m_MailWnd.ClickMail(m_nIndex);
            // The new-mail marker is hidden locally straight away, without waiting for a reply.
            m_NewMail.SetActive(false);
            NetworkTask.PostPacket(new C2M_LoadMailData()
            {
                lID = lMailID,
            });
            // 告诉服务器
        }

    }

    public void SetState(bool bPress)
    {
        if (bPress)
        {
            m_BG.LoadAndSetIconExbyAtlas("mailframe_on", "ui06");
        }
        else
        {
            m_BG.LoadAndSetIconExbyAtlas("mailframe", "ui06");
        }
    }

    public void SetData(DB_MAIL_TITLE aMail)
    {
        // The tick is cleared even for a null record, but a null record leaves every label and
        // lMailID as they were.
        m_CheckPic.SetActive(false);
        if (aMail == null)
        {
            return;
        }
        else
        {
            lMailID = aMail.lID;
            m_NewMail.SetActive(!aMail.bIsRead);
            if (aMail.lCTime > 0)
            {
                // lCTime is read as DateTime ticks, and the mail expires 30 days after it.
                System.DateTime time = new System.DateTime(aMail.lCTime);
                m_DateTime.text = time.ToString("MM/dd HH:mm");
                
                System.DateTime expireTime = time.AddDays(30);
                if (expireTime.Ticks > System.DateTime.Now.Ticks)
                {
                    
                    // Remaining days are truncated: 29.9 days left shows as 29, and less than one
                    // day shows 0.
                    m_DateRemain.text = string.Format(_STRINGDATA_.GetString(5614), ((int)(expireTime - System.DateTime.Now).TotalDays).ToString());
                }
                else
                {
                    m_DateRemain.text = string.Empty;
                }
            }
            else
            {
                m_DateTime.text = string.Empty;
                m_DateRemain.text = string.Empty;
            }

            m_MailTitle.text = aMail.pTitle;

            // cType 0 shows the stored sender name, 1 shows fixed strings in both labels, and any
            // other value blanks them.
            if (aMail.cType == 0)
            {
                m_MailType.text = _STRINGDATA_.GetString(133);
                m_SenderName.text = aMail.pSName;
            }
            else if (aMail.cType == 1)
            {
                m_MailType.text = _STRINGDATA_.GetString(134);
                m_SenderName.text = _STRINGDATA_.GetString(132);               
            }
            else
            {
                m_MailType.text = string.Empty;
                m_SenderName.text = string.Empty;
            }
        }
    }
}
