/*
 * Builds the gift box window when it starts. It loads a GiftRead detail panel if none is assigned,
 * then loads twenty GiftBoxObj rows into the draggable list. Each row gets a back reference to
 * this window, so a row click can reach OpenGiftRead. The mail button pops the back-key stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftBoxWnd : GeneralWnd<GiftBoxWnd>
{
    public GameObject m_AllReceiveBtn;
    public UIButton m_MailBtn;

    public UIPanel m_GiftListPanel;
    public UIDraggablePanel m_GiftList;
    public GiftRead m_GiftRead;
    List<GiftBoxObj> m_GiftBoxObjList = new List<GiftBoxObj>();

    void Start()
    {
        if (m_GiftRead == null)
        {
            m_GiftRead = GData.dataLoadManager.LoadObject("GiftRead", "ResGUI/MailWnd/").GetComponent<GiftRead>();
            m_GiftRead.transform.parent = transform;
            m_GiftRead.transform.localPosition = new Vector3(0, 0, -30);
            NGUITools.SetActive(m_GiftRead.gameObject, true);
            // The panel starts hidden, and OpenGiftRead later shows it and fills it.
            m_GiftRead.gameObject.SetActive(false);
            m_GiftRead.m_GiftBoxWnd = this;
        }
        for (int i = 0; i < 20; i++)
        {
            GiftBoxObj t_GiftBoxObj = GData.dataLoadManager.LoadObject("GiftBoxObj", "ResGUI/MailWnd/").GetComponent<GiftBoxObj>();
            t_GiftBoxObj.transform.parent = m_GiftList.transform;
            // Rows stack downward 170 units apart, starting at y 259: row 0 sits at 259, row 1 at
            // 89 and row 19 at -2971.
            t_GiftBoxObj.transform.localPosition = new Vector3(-10, 259 - i * 170, -5);
            NGUITools.SetActive(t_GiftBoxObj.gameObject, true);
            t_GiftBoxObj.m_GiftBoxWnd = this;
            t_GiftBoxObj.SetData();
            m_GiftBoxObjList.Add(t_GiftBoxObj);
        }
        UIEventListener.Get(m_AllReceiveBtn.gameObject).onClick += ClickAllReceiveBtn;
        UIEventListener.Get(m_MailBtn.gameObject).onClick += ClickMailBtn;
    }

    public void OpenGiftRead()
    {
        m_GiftRead.gameObject.SetActive(true);
        m_GiftRead.SetData();
    }

    void ClickAllReceiveBtn(GameObject obj)
    {

    }

    void ClickMailBtn(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }
}
