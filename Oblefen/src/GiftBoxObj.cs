/*
 * A row of the gift box list: clicking it, once its owning window has been assigned, opens the
 * shared gift detail view and registers the gift box window with the back-key stack.
 */
using UnityEngine;

public class GiftBoxObj : MonoBehaviour 
{
    public UISprite m_ItemIcon;
    public UILabel m_GetTime;
    public UILabel m_Commont;
    public GameObject m_ReceiveBtn;
    public GiftBoxWnd m_GiftBoxWnd;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += ClickObj;
    }
	
	private void ClickReceiveBtn(GameObject obj)
    {

    }

    private void ClickObj(GameObject obj)
    {
       if(m_GiftBoxWnd != null)
       {
           GeneralWnd<GiftBoxWnd>.m_Self.OpenGiftRead();
           MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GIFT_BOX_WND, BackKeys.BackBtnType.NULL);
       }
    }

    public void SetData()
    {

    }
}
