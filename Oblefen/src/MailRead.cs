/*
 * Shows one mail's full text and handles its delete and respond buttons. UpdateMail stores the
 * record and branches on cType: player mail gets a reply button and no gifts, and system mail with
 * rewards gets reward icons plus a claim button while they are unclaimed. It then fills the title,
 * time and content. ClickRespond acts on the state UpdateMail left behind: m_CanGetGift and
 * m_MailID drive the claim request, and m_DbMailData supplies the reply target. Delete and reply
 * are routed through the owning MailWnd, so those clicks do nothing until m_MailWnd is assigned.
 */
using TELRELIN.GameData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Mail detail panel; the respond button either claims rewards or starts a reply.
/// </summary>
public class MailRead : MailShow 
{
    public UILabel m_Sender;
    public UILabel m_Title;
    public UILabel m_SendTime;
    public UILabel m_Content;
    public UILabel m_RespondLable;
    public GameObject m_Delete;
    public GameObject m_Respond;
    public GameObject m_GiftList;
    public UIGrid m_Grid;


    /// <summary>
    /// UpdateMail sets this false for type 0 mail and to the inverse of bIsGet for type 1 mail with
    /// rewards; its other branches leave the previous value.
    /// </summary>
    public bool m_CanGetGift = false;
    [HideInInspector]
    public MailWnd m_MailWnd;
    /// <summary>
    /// Last mail passed to UpdateMail; the reply path reads the sender account id lSAid from it.
    /// </summary>
    private DB_MAIL m_DbMailData;
    /// <summary>
    /// Written only for type 1 mail carrying rewards; it is the id sent in the claim packet.
    /// </summary>
    public long m_MailID = 0;
    void Start()
    {
        UIEventListener.Get(m_Delete).onClick += ClickDelete;
        UIEventListener.Get(m_Respond).onClick += ClickRespond;
    }

    /// <summary>
    /// Reward icons made by SetGiftList, kept so the next rewarded mail can destroy them before
    /// building its own.
    /// </summary>
    public List<GiftObj> m_GiftObjList = new List<GiftObj>();

    void ClickDelete(GameObject obj)
    {
        if(m_MailWnd != null)
        {
            m_MailWnd.ClickReadMailDelete();
        }
    }

    /// <summary>
    /// With unclaimed rewards the button sends a claim request; otherwise it opens the reply form
    /// addressed to this sender.
    /// </summary>
    void ClickRespond(GameObject obj)
    {
        if (m_CanGetGift)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetMailGift()
            {
                lID = m_MailID//邮件ID
            });
            // 领取奖励
        }
        else
        {
            if (m_MailWnd != null)
            {
                if (m_MailWnd.m_MailWrite != null)
                {
                    m_MailWnd.m_MailWrite.ResetAll();
                    m_MailWnd.m_MailWrite.m_TarLoginID = m_DbMailData.lSAid;
                }
                // For system mail the sender label holds the fixed sender string, so that string
                // becomes the receiver.
                m_MailWnd.m_Receiver = m_Sender.text;
                m_MailWnd.HideReadAndShowWrite();
            }

        }
        
    }
    /// <summary>
    /// Ignores null; type 1 mail with no reward fields hides both the button and gift list.
    /// </summary>
    public void UpdateMail(DB_MAIL aMail)
    {
        if (aMail == null)
            return;
        m_DbMailData = aMail;

        if (aMail.cType == 0)
        {
            m_CanGetGift = false;
            m_RespondLable.text = _STRINGDATA_.GetString(5629);
            m_Respond.SetActive(true);
            m_GiftList.SetActive(false);
            m_Sender.text = aMail.pSName;
        }
        else if(aMail.cType == 1)
        {
            m_Sender.text = _STRINGDATA_.GetString(132);
            // All six reward fields at zero means there is nothing to show or claim.
            if (aMail.iHeroID == 0 && aMail.iItemID == 0 && aMail.iMoney == 0 && aMail.iFreepoints == 0 && aMail.iPvPPoint == 0 && aMail.iPvEPoint == 0)
            {
                m_Respond.SetActive(false);
                m_GiftList.SetActive(false);
            }
            else
            {
                // Old reward icons are destroyed before rebuilding so icons from a previously read
                // mail do not pile up.
                if (m_GiftObjList.Count() != 0)
                {
                    foreach (GiftObj gift in m_GiftObjList)
                    {
                        Object.DestroyObject(gift.gameObject);
                    }
                }
                
                m_GiftObjList.Clear();

                // Must be set before SetGiftList and the button, which both depend on the claim
                // state.
                m_CanGetGift = !aMail.bIsGet;
                SetGiftList(aMail);
                // Rewards already claimed still get icons, but the claim button stays hidden; each
                // icon receives bIsGet to reflect that.
                m_Respond.SetActive(m_CanGetGift);
                m_GiftList.SetActive(true);
                m_RespondLable.text = _STRINGDATA_.GetString(4803);
                m_MailID = aMail.lID;
            }
            
        }
        else
        {
            // Unknown types keep the respond button's previous visibility and only relabel it.
            m_RespondLable.text = _STRINGDATA_.GetString(5629);
            m_GiftList.SetActive(false);
            m_Sender.text = string.Empty;
        }
        m_Title.text = aMail.pTitle;
        // Uses the same tick reading as the list row; zero or negative leaves the time blank.
        if (aMail.lCTime > 0)
        {
            m_SendTime.text = new System.DateTime(aMail.lCTime).ToString("MM/dd HH:mm");
        }
        else
        {
            m_SendTime.text = string.Empty;
        }

        m_Content.text = aMail.pContent;
        
    }

    /// <summary>
    /// Icons are added in fixed order money, free points, item, hero, PvP, PvE; the grid lays them
    /// out next frame.
    /// </summary>
    void SetGiftList(DB_MAIL aMail)
    {
        if (aMail.iMoney != 0)
        {
            // For amount rewards the id is 0 and the trailing number marks the kind: money 1, free
            // points 2, PvP 3, PvE 4.
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iMoney, aMail.bIsGet, 1);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        if (aMail.iFreepoints != 0)
        {
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iFreepoints, aMail.bIsGet, 2);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        if (aMail.iItemID != 0)
        {
            // Items and heroes pass their id with amount 0 and no kind number; the third argument
            // is false only for heroes.
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, (uint)aMail.iItemID, 0, aMail.bIsGet);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        if (aMail.iHeroID != 0)
        {
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, false, (uint)aMail.iHeroID, 0, aMail.bIsGet);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        if (aMail.iPvPPoint != 0)
        {
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iPvPPoint, aMail.bIsGet, 3);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        if (aMail.iPvEPoint != 0)
        {
            GiftObj t_GiftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iPvEPoint, aMail.bIsGet, 4);
            if (t_GiftObj != null)
            {
                m_GiftObjList.Add(t_GiftObj);
            }
        }
        // Without this flag the new icons would keep the grid's old layout.
        m_Grid.repositionNow = true;
    }

}
