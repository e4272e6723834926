/*
 * Drives the shop window. Start wires the buy-point and announcement buttons and shows each one
 * according to country checks and a server switch flag. ObjShow filters the product list through
 * MainScreen, shows the window, and rebuilds one ShopObj per product in the grid; all of them
 * share one SelectNumWnd that is created on first use. CreateAnnounceObj lays announcement banners
 * 720 units apart and, when there is more than one, starts a carousel: TimeMove waits 3 s,
 * NextPage picks the incoming and outgoing banners, and DetailNextPageEffect slides and fades them
 * before restarting TimeMove. Draw-card results are shown through a DrawCardAnim whose close
 * callback restores the back key and refreshes the buy windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network;

public class BuyShopWnd : GeneralWnd<BuyShopWnd>
{
    /// <summary>
    /// 移动距离
    /// </summary>
    private const int m_nMovePos = 720;


    /// <summary>
    /// 购买商品的Grid
    /// </summary>
    public UIGrid mGrid;
    /// <summary>
    /// 购买商品用的DraggablePanel
    /// </summary>
    public UIDraggablePanel m_DragPanel;
    /// <summary>
    /// 抽卡动画的obj
    /// </summary>
    public DrawCardAnim m_DrawCardAnim;
    /// <summary>
    /// 每种货币的数量
    /// </summary>
    public SelectNumWnd m_SelectNumWnd;
    public GameObject m_BuyPointBtn;

    /// <summary>
    /// 公告Btn
    /// </summary>
    public GameObject m_AnnounceBtn;
    public GameObject m_AnnounceArea;

    /// <summary>
    /// Index of the banner currently shown; NextPage advances it, and m_nOutgoingIndex holds the
    /// banner that slides out during the same transition.
    /// </summary>
    private int m_nindex;
    private int m_nOutgoingIndex;
    /// <summary>
    /// 角色移动状态
    /// </summary>
    private bool m_bIsMoving;
    /// <summary>
    /// 商店装备列表
    /// </summary>
    private Dictionary<uint, ShopObj> m_ShopObjList = new Dictionary<uint, ShopObj>();
    /// <summary>
    /// Current product list after MainScreen.ScreeningProducts; ObjShow keeps it between calls so a
    /// null argument reuses it.
    /// </summary>
    private List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA> aPointProductData = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA>();
    private List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_Announces_DATA> aAnnouncesData = new List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_Announces_DATA>();

    /// <summary>
    /// 里面PanelList
    /// </summary>
    private List<UIPanel> m_CharaPanelList = new List<UIPanel>();
    /// <summary>
    /// 里面PosList
    /// </summary>
    private List<Vector3> m_ObjStartPos = new List<Vector3>();
    /// <summary>
    /// 公告 Obj
    /// </summary>
    private List<ShopBannerObj> m_ShopBannerObjList = new List<ShopBannerObj>();
    /// <summary>
    /// 角色移动时间（秒）
    /// </summary>
    private float m_fMoveTime = 0.3f;

	void Start ()
    {
        UIEventListener.Get(m_BuyPointBtn).onClick = GoBuyPointWnd;
        // The buy-point button is shown only when CheckCountry_CH or CheckCountry_TI passes and
        // the ACT_BUY_POINT switch flag is set; in every other case it is hidden.
        if ((GData.CheckCountry_CH() || GData.CheckCountry_TI()) && GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.ACT_BUY_POINT))
        {
            m_BuyPointBtn.SetActive(true);
        }
        else
        {
            m_BuyPointBtn.SetActive(false);
        }
        UIEventListener.Get(m_AnnounceBtn.gameObject).onClick += GotoAnnounceWnd;
        // The announcement button is visible only when CheckCountry_JP passes.
        m_AnnounceBtn.SetActive(GData.CheckCountry_JP());
	}
    private void CreateAnnounceObj()
    {
        // Keeps only the announcements whose pUrl is BUYPOINT, ACCCHARGE or DRAWFORSHOP.
        // aAnnouncesData is cleared first, so each call rebuilds it.
        aAnnouncesData.Clear();
        foreach (var announceData in GData.PlayerParams.m_Announces.ToArray())
        {
            if(announceData.pUrl == "BUYPOINT" || announceData.pUrl == "ACCCHARGE" || announceData.pUrl == "DRAWFORSHOP")
            {
                aAnnouncesData.Add(announceData);
            }
        }

        // Both the area and its parent are activated before the banners are rebuilt.
        m_AnnounceArea.gameObject.transform.parent.gameObject.SetActive(true);
        m_AnnounceArea.gameObject.SetActive(true);
        // Destroy takes effect only at the end of the frame, so childCount does not change during
        // this loop; DetachChildren below then removes the old banners from the area at once.
        for (int i = 0; i < m_AnnounceArea.gameObject.transform.childCount; i++)
        {
            Destroy(m_AnnounceArea.gameObject.transform.GetChild(i).gameObject);
        }
        m_ShopBannerObjList.Clear();
        // m_ShopBannerObjList, m_CharaPanelList and m_ObjStartPos are parallel lists: the same
        // index refers to the same banner, so they are cleared and filled together.
        m_CharaPanelList.Clear();
        m_ObjStartPos.Clear();
        m_AnnounceArea.gameObject.transform.DetachChildren();

        int startpos = 0;
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_Announces_DATA AnnounceData in aAnnouncesData)
        {
            // Every banner gets the same rest position. DetailNextPageEffect applies it as a world
            // position, while the layout below is local and holds only until the first transition.
            m_ObjStartPos.Add(new Vector3(-80,368,-120));
            ShopBannerObj bannerObj = GData.dataLoadManager.LoadObject("ShopBannerObj", "ResGUI/ShopWnd/").GetComponent<ShopBannerObj>();
            NGUITools.SetActive(bannerObj.gameObject, true);
            bannerObj.transform.parent = m_AnnounceArea.transform;
            // Banners are laid out left to right in the area's local space: the first at x 0, the
            // second at 720, the third at 1440.
            bannerObj.transform.localPosition = new Vector3(startpos, 0, 0);
            bannerObj.m_AnnounceData = AnnounceData;
            bannerObj.SetData(AnnounceData);
            bannerObj.name = AnnounceData.pUrl;
            m_ShopBannerObjList.Add(bannerObj);
            m_CharaPanelList.Add(bannerObj.gameObject.GetComponent<UIPanel>());
            startpos = startpos + m_nMovePos;
        }
        m_nindex = 0;
        // A single banner never rotates.
        if (m_ShopBannerObjList.Count > 1)
        {
            StartCoroutine("TimeMove");
        }
    }
    IEnumerator TimeMove()
    {
        // After a 3 s pause the next banner is brought in.
        yield return new WaitForSeconds(3);
        NextPage();
    }
    /// <summary>
    /// 详细的Effect
    /// </summary>
    IEnumerator DetailNextPageEffect(GameObject Obj,GameObject FrontObj, Vector3 StartPos,Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < m_fMoveTime)
        {
            // fFactor rises from 0 to 1 over m_fMoveTime (0.3 s). At 0.15 s it is 0.5: the
            // incoming banner is half faded in and the outgoing one half faded out.
            float fFactor = (Time.time - fStartTime) / m_fMoveTime;
            // The incoming banner starts 720 to the right of its rest position and reaches it at
            // the end, while the outgoing banner moves 720 to the left. At fFactor 0.5 they sit at
            // StartPos + 360 and FrontStartPos − 360.
            Obj.transform.position = StartPos + MovDis * (1.0f - fFactor);
            FrontObj.transform.position = FrontStartPos - MovDis * fFactor;
            Panel.SetAlphaRecursive(1.0f * fFactor, false);
            FrontPanel.SetAlphaRecursive(1.0f * (1.0f - fFactor), false);
            yield return new WaitForEndOfFrame();
        }
        // The last frame inside the loop has a factor below 1, so positions and alphas are snapped
        // to their final values here. The outgoing banner is then deactivated until NextPage turns
        // it on again.
        Obj.transform.position = StartPos;
        FrontObj.transform.position = FrontStartPos - MovDis;
        Panel.SetAlphaRecursive(1.0f, false);
        FrontPanel.SetAlphaRecursive(0.0f, false);
        FrontObj.SetActive(false);
        
        // Clearing the flag and restarting TimeMove keeps the carousel running for as long as this
        // component lives.
        m_bIsMoving = false;
        StartCoroutine("TimeMove");
        yield break;
    }
    private void NextPage()
    {
        // Calls made while a transition is running are ignored.
        if (!m_bIsMoving)
        {
            // The outgoing banner is the one before the new index; at the wrap it is the last
            // banner, so the order loops: last goes out, first comes in.
            m_nindex++;
            m_nOutgoingIndex = m_nindex - 1;
            // With 3 banners and m_nindex at 2, the index becomes 3, which fails this check, so it
            // wraps to 0 and the outgoing index becomes 2.
            if (m_nindex >= m_ShopBannerObjList.Count)
            {
                m_nindex = 0;
                m_nOutgoingIndex = m_ShopBannerObjList.Count - 1;
            }
            m_bIsMoving = true;
            // The incoming banner is reactivated because an earlier transition may have turned it
            // off.
            m_ShopBannerObjList[m_nindex].gameObject.SetActive(true);
            // This stops any pending TimeMove, and every other coroutine on this component, before
            // the transition starts.
            StopAllCoroutines();
            StartCoroutine(DetailNextPageEffect(m_CharaPanelList[m_nindex].gameObject, m_CharaPanelList[m_nOutgoingIndex].gameObject, m_ObjStartPos[m_nindex],m_ObjStartPos[m_nOutgoingIndex],m_CharaPanelList[m_nindex],m_CharaPanelList[m_nOutgoingIndex]));
        }
    }

    /// <summary>
    /// 通过协议设置是否显示以及是什么货币购买信息
    /// </summary>
    public void ObjShow(bool bShow, TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (bShow)
        {
            // When aProductDatas is null, the previously stored list is filtered again and reused.
            aPointProductData = aProductDatas != null
                ? MainScreen.self.ScreeningProducts(aProductDatas.ToList())
                : MainScreen.self.ScreeningProducts(aPointProductData);

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg(1203u, "mainscreen_title", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("05_lvup_take01", "ResDATA/BGM", false);
            
            // The product objects are rebuilt on every show.
            CreateShopObj();
                
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 创建商品Obj
    /// </summary>
    private void CreateShopObj()
    {
        // The SelectNumWnd is created once, parented to this window, and passed to every ShopObj
        // through its SetData callback.
        if (m_SelectNumWnd == null)
        {
            m_SelectNumWnd = GData.dataLoadManager.LoadObject("SelectNumWnd", "ResGUI/ShopWnd/").GetComponent<SelectNumWnd>();
            m_SelectNumWnd.transform.parent = transform;
            m_SelectNumWnd.transform.localPosition = new Vector3(0, 0, -100);
            m_SelectNumWnd.transform.eulerAngles = Vector3.zero;
            m_SelectNumWnd.transform.localScale = Vector3.one;
            m_SelectNumWnd.gameObject.SetActive(true);
        }

        foreach (ShopObj obj in m_ShopObjList.Values)
        {
            // DestroyImmediate removes the old items from the grid at once, so the grid only holds
            // the new ones when it is repositioned.
            DestroyImmediate(obj.gameObject);
        }
        m_ShopObjList.Clear();
        foreach (var pointProduct in aPointProductData)
        {
           // Dictionary.Add throws if two products share the same uShopProductID.
           m_ShopObjList.Add(pointProduct.uShopProductID, ShopObj.Create(mGrid.transform, pointProduct, m_SelectNumWnd.SetData, 1, 0));
        }
        // The scroll position is reset and the grid is flagged to lay out its new children.
        m_DragPanel.ResetPosition();
        mGrid.repositionNow = true;
	}

    /// <summary>
    /// 进入购买点数界面
    /// </summary>
    private void GoBuyPointWnd(GameObject obj)
    {
        // Does nothing while MainScreen.self.m_NewHandWnd exists.
        if (MainScreen.self.m_NewHandWnd != null)
        {
            return;
        }
        if (MainScreen.self.m_RecoverApWnd != null)
        {
            // Any open m_RecoverApWnd is destroyed before the buy-point window opens.
            DestroyImmediate(MainScreen.self.m_RecoverApWnd.gameObject);
        }
        MainScreen.self.CreateAndOpenBuyPointWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.BUY_POINT_WND);
    }


    /// <summary>
    /// 发送抽卡动画结果
    /// </summary>
    public void M2C_DrawCard(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroDBData)
    {
        if (m_DrawCardAnim != null)
        {
            // Destroying the previous animation first keeps only one DrawCardAnim under this
            // window.
            Destroy(m_DrawCardAnim.gameObject);
        }
        // The back keys stay hidden while the animation plays; CloseDrawCardAnim shows them again.
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0,0,-450), heroDBData, CloseDrawCardAnim);
    }

    /// <summary>
    /// 关闭抽卡动画
    /// </summary>
    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        Oblefen.Tasks.MainTask.m_MainTask.RefreshAllBuyItemWnd();
    }

    public void GotoAnnounceWnd(GameObject Obj)
    {
        MainScreen.self.OpenAnnounceWnd(null);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.ANNOUNCE_WND);
    }
}
