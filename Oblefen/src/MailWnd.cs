using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

/// <summary>
/// The mailbox: a list of mail rows (one MailObj per title from M2C_LoadMailList), a read panel
/// and a write panel that slide in over it, and the gift box button.
/// </summary>
public class MailWnd : MonoBehaviour
{
    public UIDraggablePanel m_MailList;
    public GameObject m_WriteBtn;
    public GameObject m_GiftBoxBtn;
    public MailRead m_MailRead;
    public MailWrite m_MailWrite;

    public string m_Receiver = string.Empty;
    public bool m_bPlayAnim = false;

    private List<MailObj> m_MailObjs = new List<MailObj>();
    private long m_lReadMailID = 0;

    void Start()
    {
        UIEventListener.Get(m_WriteBtn).onClick += ClickWrite;
        UIEventListener.Get(m_GiftBoxBtn).onClick += ClickGiftBox;
    }

    void InitPanels()
    {
        if (m_MailRead == null)
        {
            m_MailRead = GData.dataLoadManager.LoadObject("MailRead", "ResGUI/MailWnd/").GetComponent<MailRead>();
            m_MailRead.transform.parent = transform;
            m_MailRead.transform.localPosition = MailShow.vHide;
            m_MailRead.m_MailWnd = this;
            JoinTween(m_MailRead);
            m_MailRead.gameObject.SetActive(false);
        }
        if (m_MailWrite == null)
        {
            m_MailWrite = GData.dataLoadManager.LoadObject("MailWrite", "ResGUI/MailWnd/").GetComponent<MailWrite>();
            m_MailWrite.transform.parent = transform;
            m_MailWrite.transform.localPosition = MailShow.vHide;
            m_MailWrite.m_MailWnd = this;
            JoinTween(m_MailWrite);
            m_MailWrite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A slide tween that the panel's prefab carries without a receiver is set up as the one
    /// MailShow.Awake builds: it reports its end to the panel (TweenBack), which frees the panel.
    /// </summary>
    static void JoinTween(MailShow panel)
    {
        if (panel.m_TweenP.eventReceiver == null)
        {
            panel.m_TweenP.eventReceiver = panel.gameObject;
            panel.m_TweenP.callWhenFinished = "TweenBack";
            panel.m_TweenP.duration = MailShow.SHOW_HIDE_TIME;
            panel.m_TweenP.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>Showing asks the server for the mail list.</summary>
    public void ObjShow(bool bShow)
    {
        gameObject.SetActive(bShow);
        if (!bShow)
            return;
        InitPanels();
        NetworkTask.PostPacket(new C2M_LoadMailList());
    }

    /// <summary>One row per mail title, newest order as sent; surplus rows are removed.</summary>
    public void UpdateMailList(M2C_LoadMailList msg)
    {
        for (int i = 0; i < msg.aMailTitles.Length; i++)
        {
            if (i >= m_MailObjs.Count)
            {
                MailObj obj = GData.dataLoadManager.LoadObject("MailObj", "ResGUI/MailWnd/").GetComponent<MailObj>();
                obj.transform.parent = m_MailList.transform;
                obj.transform.localPosition = new Vector3(0, -i * 120, -5);
                NGUITools.SetActive(obj.gameObject, true);
                obj.Init(i, this);
                m_MailObjs.Add(obj);
            }
            m_MailObjs[i].SetState(false);
            m_MailObjs[i].SetData(msg.aMailTitles[i]);
        }
        while (m_MailObjs.Count > msg.aMailTitles.Length)
        {
            Destroy(m_MailObjs[m_MailObjs.Count - 1].gameObject);
            m_MailObjs.RemoveAt(m_MailObjs.Count - 1);
        }
    }

    /// <summary>Marks the clicked row; its content comes with M2C_LoadMailData (OpenMail).</summary>
    public void ClickMail(int nIndex)
    {
        for (int i = 0; i < m_MailObjs.Count; i++)
            m_MailObjs[i].SetState(i == nIndex);
        if (nIndex >= 0 && nIndex < m_MailObjs.Count)
            m_lReadMailID = m_MailObjs[nIndex].lMailID;
    }

    public void OpenMail(M2C_LoadMailData msg)
    {
        InitPanels();
        m_lReadMailID = msg.aDBMail.lID;
        m_MailRead.UpdateMail(msg.aDBMail);
        ShowMailRead(null);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.MAIL_WND_READ_OBJ);
    }

    public void ClickReadMailDelete()
    {
        if (m_lReadMailID > 0)
            NetworkTask.PostPacket(new C2M_DeleteMail { lID = m_lReadMailID });
    }

    /// <summary>The deleted mail's row goes and the read panel closes if it showed that mail.</summary>
    public void RemoveMail(long lID)
    {
        MailObj obj = m_MailObjs.Find(x => x.lMailID == lID);
        if (obj != null)
        {
            m_MailObjs.Remove(obj);
            Destroy(obj.gameObject);
            for (int i = 0; i < m_MailObjs.Count; i++)
            {
                m_MailObjs[i].m_nIndex = i;
                m_MailObjs[i].transform.localPosition = new Vector3(0, -i * 120, -5);
            }
        }
        if (m_lReadMailID == lID)
        {
            m_lReadMailID = 0;
            if (m_MailRead != null && m_MailRead.gameObject.activeSelf)
                MainScreen.self.m_BackKeys.PlayBack(null);
        }
    }

    public void SendMailResult(M2C_SendMail msg)
    {
        // Only a sent mail closes the write panel; a refused one stays open for another try.
        if (msg.result == 0 && m_MailWrite != null && m_MailWrite.gameObject.activeSelf)
            MainScreen.self.m_BackKeys.PlayBack(null);
    }

    public void ShowMailRead(GameObject go)
    {
        InitPanels();
        m_bPlayAnim = true;
        m_MailRead.MailShowHide(true, AnimEnd);
    }

    public void HideMailRead(GameObject go)
    {
        if (m_MailRead == null)
            return;
        m_bPlayAnim = true;
        m_MailRead.MailShowHide(false, AnimEnd);
    }

    public void ShowMailWrite(GameObject go)
    {
        InitPanels();
        m_MailWrite.m_Receiver.text = m_Receiver;
        m_bPlayAnim = true;
        m_MailWrite.MailShowHide(true, AnimEnd);
    }

    public void HideMailWrite(GameObject go)
    {
        if (m_MailWrite == null)
            return;
        m_bPlayAnim = true;
        m_MailWrite.MailShowHide(false, AnimEnd);
    }

    /// <summary>The reply button of the read panel: the read panel gives way to the write panel.</summary>
    public void HideReadAndShowWrite()
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
        ShowMailWrite(null);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ);
    }

    void ClickWrite(GameObject go)
    {
        if (m_bPlayAnim)
            return;
        InitPanels();
        m_MailWrite.ResetAll();
        m_Receiver = string.Empty;
        ShowMailWrite(null);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ);
    }

    void ClickGiftBox(GameObject go)
    {
        MainScreen.self.CreateAndOpenGiftBoxWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.GIFT_BOX_WND);
    }

    void AnimEnd(bool bShow)
    {
        m_bPlayAnim = false;
    }
}
