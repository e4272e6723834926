/*
 * Runs a map window with three nested pages: map points on a big map, the areas of a chosen point,
 * and the stages of a chosen area, which also offers a raid mode. SetMapPoint builds points from
 * game data filtered by player progress. A click goes through GoFromMapPoint to ToNextArea, which
 * opens another window, posts a request or calls SetMapArea; the SP reply arrives at
 * OnM2C_LoadSPArea, which also builds rotating announcement pictures. Picking an area leads,
 * directly or via the MainScreen.ShowMenu callback, to SetSelectStageArea. Static fields keep the
 * page, area, map type and point across instances, and ObjShow rebuilds from them.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using NetworkTasks = TELRELIN.NetworkTasks;

/// <summary>
/// Create goes through the base class's static Create and then reads m_Self, so the instance it
/// works on and returns is whichever one the base class holds.
/// </summary>
public class MapWnd2 : GeneralWnd<MapWnd2>
{
    // Manually Setting The MX With MY Terminal Map Coordinate.
    public const int chinaPosx = -109;
    public const int chinaPosy = -362;
    public const int japanPosx = 264;
    public const int japanPosy = 392;
    public const int indiaPosx = -200;
    public const int indiaPosy = 131;

    /// <summary>
    /// Horizontal offset used three ways: the off-screen start x of the main map panel and the
    /// description (v3MapAreaFrom), the spacing between announcement pictures in InitAnnounce, and
    /// the slide distance of both page effects.
    /// </summary>
    private const int m_nMovePos = 720;

    public GameObject m_BigMapArea;
    public Transform m_MapPointArea;
    public GameObject m_SmallMapArea;
    public Transform m_SmallMapPointArea;
    public GameObject m_MainMapArea;
    public UIGrid m_MainMapPointGrid;
    public UIDraggablePanel m_BigMapDragPanel;
    public GameObject m_CompassBtn;
    public GameObject m_ChangeMapBtn;
    /// <summary>
    /// True while the small map opened by the compass is shown; OnChangeMap ignores clicks while it
    /// is set.
    /// </summary>
    private bool m_bOpen = false;
    /// <summary>
    /// True while the main map panel is slid in; OnConpass ignores clicks while it is set, so the
    /// two flags are never set together.
    /// </summary>
    private bool m_bDiplay = false;

    public GameObject m_SelectMapArea;
    public GameObject m_AnnounceArea;
    public GameObject m_MapArea;
    public UIGrid m_MapAreaGrid;
    public UIDraggablePanel m_AreaDragPanel;
    [HideInInspector]
    public List<MenuBtn01> m_MapAreaBtns = new List<MenuBtn01>();
    public GameObject m_DescationArea;
    public UILabel m_Descation;
    public GameObject m_NextAnnBtn;
    public GameObject m_PrevAnnBtn;
    /// <summary>
    /// Position in m_MapAnnPicObjList of the announcement picture now shown; NextPage and FrontPage
    /// wrap it around both ends.
    /// </summary>
    private int m_nindex;
    /// <summary>
    /// Picture sliding out during a page change, set together with m_nindex.
    /// </summary>
    private int m_nOutgoingIndex;
    /// <summary>
    /// Length of one page slide in seconds.
    /// </summary>
    private float m_fMoveTime = (float)0.3;
    /// <summary>
    /// Set for the duration of a page slide so NextPage and FrontPage ignore input until the effect
    /// coroutine clears it.
    /// </summary>
    private bool m_bIsMoving = false;
    [HideInInspector]
    public bool m_bIsSetting = false;
    /// <summary>
    /// Number of frames the focus scroll is divided over.
    /// </summary>
    private int m_nFocusFrames = 10;

    public GameObject m_SelectStageArea;
    public UILabel m_AreaCh;
    public UILabel m_AreaName;
    public GameObject m_MapListWarning;
    public UIGrid m_MapGrid;
    public UIDraggablePanel m_StageDragPanel;
    public GameObject m_RaidsButton;
    public GameObject m_RaidsCheck;
    /// <summary>
    /// Raid mode of the stage list, mirrored in the "Raids" PlayerPrefs key so it survives
    /// reopening the window.
    /// </summary>
    private bool m_bRaids = false;
    /// <summary>
    /// Stage picked in OnSendRaids; while it is zero, SendRaidsOne and SendRaidsTen send nothing.
    /// </summary>
    private uint m_RaidsMapID = 0;
    /// <summary>
    /// Count sent by SendRaidsTen; OnSendRaids sets it to at most 10.
    /// </summary>
    private uint m_RaidsCount = 10;
    /// <summary>
    /// Guards Init so its event subscriptions are added once per instance.
    /// </summary>
    private bool bInit = false;

    [HideInInspector]
    public List<MapObj> m_MapObjList = new List<MapObj>();

    /// <summary>
    /// Point objects on the big map; GoFromMapPoint and the focus coroutines search this list for
    /// the selected point.
    /// </summary>
    private List<MapPointObj> m_MapPointObjs = new List<MapPointObj>();
    /// <summary>
    /// Copies of points shown on the compass small map.
    /// </summary>
    private List<MapPointObj> m_SmallMapPointObjs = new List<MapPointObj>();
    /// <summary>
    /// Copies on the main map grid, made only for SP points.
    /// </summary>
    private List<MapPointObj> m_MainMapPointObjs = new List<MapPointObj>();
    /// <summary>
    /// Reused as the selected point: GoFromMapPoint and the focus coroutines overwrite it with the
    /// big-map point object that is later enlarged.
    /// </summary>
    public GameObject m_MapPointObj;
    /// <summary>
    /// Area of the stage list, static so ObjShow can reopen page 3 on a new instance.
    /// </summary>
    public static uint m_uAreaID = 0;

    private bool m_bShow = false;

    // Map And Annoucement
    private Vector3 v3MapAreaFrom = new Vector3(m_nMovePos, 0.0f, 0.0f);
    /// <summary>
    /// v3MapAreaFrom sits m_nMovePos to the right, off-screen; this is where the main map panel and
    /// the description rest when shown.
    /// </summary>
    private Vector3 v3MapAreaTo = new Vector3(25.0f, 0.0f, 0.0f);
    private List<MapAnnPicObj> m_MapAnnPicObjList = new List<MapAnnPicObj>();
    /// <summary>
    /// m_CharaPanelList and m_ObjStartPos run parallel to m_MapAnnPicObjList: entry i of each
    /// belongs to the same picture, so page changes index all three with m_nindex.
    /// </summary>
    private List<UIPanel> m_CharaPanelList = new List<UIPanel>();
    private List<Vector3> m_ObjStartPos = new List<Vector3>();

    /// <summary>
    /// The area list starts 640 units below its resting place at the origin and slides up.
    /// </summary>
    private Vector3 v3AreaFrom = new Vector3(0.0f, -640.0f, 0.0f);
    private Vector3 v3AreaTo = Vector3.zero;

    public enum MapType
    {
        MainQuest = 0,
        SPEvent,
    }

    /// <summary>
    /// Current kind of area list; it picks button colours and the ShowMenu offset, and
    /// SetSelectStageArea switches it to SPEvent for SP areas.
    /// </summary>
    public static MapType m_NowMapType;
    /// <summary>
    /// Page that ObjShow rebuilds: 1 big map, 2 area list, 3 stage list.
    /// </summary>
    public static byte m_NowPage;

    /// <summary>
    /// Rebuilds the big map: resets the panels to the point view, destroys the old point objects in
    /// all three containers, then creates a point for each map point record the player may see,
    /// with copies on the small map and the main map grid.
    /// </summary>
    public void SetMapPoint()
    {
        m_BigMapArea.SetActive(true);
        m_SelectMapArea.SetActive(false);
        m_SelectStageArea.SetActive(false);
        m_SmallMapArea.SetActive(false);
        m_CompassBtn.SetActive(true);
        m_ChangeMapBtn.SetActive(true);
        m_MainMapArea.gameObject.transform.localPosition = v3MapAreaFrom;
        m_DescationArea.transform.localPosition = v3MapAreaFrom;
        m_bOpen = false;

        if (m_MapPointObjs.Count > 0)
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // during the loop and indexing by i reaches every child.
            for (int i = 0; i < m_MapPointArea.gameObject.transform.childCount; ++i)
            {
                Destroy(m_MapPointArea.gameObject.transform.GetChild(i).gameObject);
            }

            m_MapPointObjs.Clear();
        }

        if (m_MainMapPointObjs.Count > 0)
        {
            for (int i = 0; i < m_MainMapPointGrid.gameObject.transform.childCount; ++i)
            {
                Destroy(m_MainMapPointGrid.gameObject.transform.GetChild(i).gameObject);
            }
            // Detaching at once leaves the grid empty for the Reposition calls below, which would
            // otherwise still count the children waiting to be destroyed.
            m_MainMapPointGrid.gameObject.transform.DetachChildren();
            m_MainMapPointObjs.Clear();
        }

        if (m_SmallMapPointObjs.Count > 0)
        {
            for (int i = 0; i < m_SmallMapPointArea.gameObject.transform.childCount; ++i)
            {
                Destroy(m_SmallMapPointArea.gameObject.transform.GetChild(i).gameObject);
            }

            m_SmallMapPointObjs.Clear();
        }

        // True while the MAP_HAND flag is not set. MAP_MAIN points are shown only in this state,
        // and every other type only outside it.
        bool bNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.MAP_HAND);

        foreach (_MAPPOINTDATA_ mapPoint in _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList())
        {
            uint nPreDataID = 0;
            if(mapPoint != null)
            { nPreDataID = mapPoint.uPreMapID; }
            else continue;

            // Read even when there is no prerequisite; then nPreDataID is 0 and the checks below
            // ignore the rate.
            byte cPrevMapRate = GData.PlayerParams.GetMapRate(nPreDataID);

            // Outside JP a point whose prerequisite map has rate 0 is left out; in JP it stays,
            // and SP points of this kind are greyed out after creation.
            if (nPreDataID > 0 && cPrevMapRate == 0 && !GData.CheckCountry_JP())
                continue;

            string sDefaultText = string.Empty;
            Color txtColor = Color.white;
            Color txtMaskColor = Color.white;

            // PVE needs level 30, PVP and TOWER level 10, each also its system switch flag; ISLAND
            // points and uncleared SP points get a coloured status text.
            switch (mapPoint.cMapType)
            {
                case _MAPPOINTDATA_.MAP_TYPE.MAP_PVE:
                    if (bNewHand || !GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.MAP_PVE)
                                || GData.PlayerParams.m_SelfData.nLevel < 30)
                        continue;
                    break;
                case _MAPPOINTDATA_.MAP_TYPE.MAP_PVP:
                    if (bNewHand || !GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.MAP_PVP)
                                || GData.PlayerParams.m_SelfData.nLevel < 10)
                        continue;
                    break;
                case _MAPPOINTDATA_.MAP_TYPE.MAP_TOWER:
                    if (bNewHand || !GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.MAP_TOWER)
                                || GData.PlayerParams.m_SelfData.nLevel < 10)
                        continue;
                    break;
                case _MAPPOINTDATA_.MAP_TYPE.MAP_ISLAND:
                    sDefaultText = _STRINGDATA_.GetString(4713);
                    txtColor = Color.Lerp(Color.gray, Color.green, 0.7f);
                    txtMaskColor = Color.Lerp(Color.gray, Color.green, 0.4f);
                    if (bNewHand)
                        continue;
                    break;
                case _MAPPOINTDATA_.MAP_TYPE.MAP_SP:
                    // An SP point counts as cleared when the last map of its last tower area has a
                    // rate above zero; with no areas or no maps the point is skipped.
                    List<_AREADATA_> towerAreas = _AREADATA_.GetAreaData(_AREADATA_.Type.TOWER, true, mapPoint.id);
                    if (towerAreas == null || towerAreas.Count == 0)
                        continue;
                    uint[] mapIDDatas = _MAPDATA_.GetAreaMaps(towerAreas.Last().id);
                    if (mapIDDatas == null || mapIDDatas.Length == 0)
                        continue;
                    if (GData.PlayerParams.GetMapRate(mapIDDatas[mapIDDatas.Length - 1]) > 0)
                    {
                        sDefaultText = string.Empty;
                    }
                    else
                    {
                        sDefaultText = _STRINGDATA_.GetString(4712);
                        txtColor = Color.red;
                        txtMaskColor = Color.Lerp(Color.white, Color.red, 0.8f);
                    }

                    if (bNewHand)
                        continue;
                    break;
                case _MAPPOINTDATA_.MAP_TYPE.MAP_MAIN:
                    {
                        // cSex 1, 2 and 3 each write one fixed coordinate pair and picture id into
                        // the map point record itself, so ToNextArea later reads these coordinates
                        // from aBuildPlace; other values leave the record as loaded.
                        switch (GData.PlayerParams.m_SelfData.cSex)
                        {
                            case 1:
                                {   //印度
                                    mapPoint.aBuildPlace = new int[] { indiaPosx, indiaPosy };
                                    mapPoint.pMapPointPicID = "7";
                                } break;
                            case 2:
                                {    //日本
                                    mapPoint.aBuildPlace = new int[] { japanPosx, japanPosy };
                                    mapPoint.pMapPointPicID = "9";
                                } break;
                            case 3:
                                {    //中国
                                    mapPoint.aBuildPlace = new int[] { chinaPosx, chinaPosy };
                                    mapPoint.pMapPointPicID = "1";
                                } break;
                        }
                        if (!bNewHand)
                            continue;   //第一次進入時，才秀出約翰的地圖點
                        // Stored as the static selection, so ToNextArea has a target before any
                        // point is clicked.
                        m_MapPointData = mapPoint;
                    }
                    break;
                default:
                    if (bNewHand)
                        continue;
                    break;
            }

            MapPointObj mapPointObj = MapPointObj.Create(m_MapPointArea, mapPoint, sDefaultText, txtColor, txtMaskColor);
            mapPointObj.m_DragContent.draggablePanel = m_BigMapDragPanel;
            // Name 100000 − id: id 12 gives "99988" and id 13 gives "99987", so ordering by name
            // puts higher ids first.
            mapPointObj.name = (100000 - mapPoint.id).ToString();
            UIEventListener.Get(mapPointObj.gameObject).onClick += this.GoFromMapPoint;


            // JP keeps locked SP points visible but grey: the click list is replaced by null,
            // dropping GoFromMapPoint, and the status text and sDefaultText are cleared, which
            // also keeps the point off the small map below.
            if (nPreDataID > 0 && cPrevMapRate == 0 && GData.CheckCountry_JP() && mapPoint.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAP_SP)
            {
                mapPointObj.m_MapPointPic.color = Color.gray;
                UIEventListener.Get(mapPointObj.gameObject).onClick = null;
                mapPointObj.m_MapPointStatus.text = string.Empty;
                sDefaultText = string.Empty;
            }

            m_MapPointObjs.Add(mapPointObj);
            if (mapPoint.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAP_SP)
            {
                // Only SP points get a main map copy, shown without status text.
                MapPointObj temp_MapMainObj = MapPointObj.Create(m_MainMapPointGrid.gameObject.transform, mapPoint, string.Empty, txtColor, txtMaskColor);
                temp_MapMainObj.name = (100000 - mapPoint.id).ToString();
                // The copy opens what its point opens, so a JP point locked above stays shut here.
                UIEventListener.Get(temp_MapMainObj.gameObject).onClick += UIEventListener.Get(mapPointObj.gameObject).onClick;
                m_MainMapPointObjs.Add(temp_MapMainObj);   //add only has sp data
            }
            // The small map takes every point that is not MAIN, SP or QA; the else branch adds SP
            // points only while sDefaultText is set, meaning uncleared and not greyed, labelled
            // with the uncleared SP text.
            if (mapPoint.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAP_MAIN && mapPoint.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAP_SP && mapPoint.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAP_QA)
            {
                MapPointObj temp_MapSmallObj = MapPointObj.SmallCreate(m_SmallMapPointArea, mapPoint, string.Empty, txtColor, txtMaskColor);
                temp_MapSmallObj.name = (100000 - mapPoint.id).ToString();
                UIEventListener.Get(temp_MapSmallObj.gameObject).onClick += this.GoFromMapPoint;
                m_SmallMapPointObjs.Add(temp_MapSmallObj);   //add hava status data or sp
            }
            else if (mapPoint.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAP_MAIN && mapPoint.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAP_QA && sDefaultText != string.Empty)
            {
                MapPointObj temp_MapSmallObj = MapPointObj.SmallCreate(m_SmallMapPointArea, mapPoint, _STRINGDATA_.GetString(4712), txtColor, txtMaskColor);
                temp_MapSmallObj.name = (100000 - mapPoint.id).ToString();
                UIEventListener.Get(temp_MapSmallObj.gameObject).onClick += this.GoFromMapPoint;
                m_SmallMapPointObjs.Add(temp_MapSmallObj);   //add hava status data or sp
            }

            m_MainMapPointGrid.Reposition();
        }
    }

    /// <summary>
    /// Click handler shared by big-map and small-map points; clicks that CanClickBtn(1) rejects are
    /// dropped.
    /// </summary>
    private void GoFromMapPoint(GameObject obj)
    {
        if (!GData.PlayerParams.CanClickBtn(1))
            return;

        MapPointObj mapPoint = obj.GetComponent<MapPointObj>();
        // The small-map copy carries the same record, so the click is mapped back to the big-map
        // object with that id, which the focus coroutines enlarge.
        m_MapPointData = mapPoint.m_MapPointData;

        // Get Clicked MapPointOBj
        m_MapPointObj = m_MapPointObjs.Find(x => x.m_MapPointData.id == mapPoint.m_MapPointData.id).gameObject;

        ToNextArea();
    }

    /// <summary>
    /// Point chosen last; static so it outlives the window, and read by ToNextArea,
    /// FocusMapPointByArea and FocusMapPointByAreaAnime.
    /// </summary>
    public static _MAPPOINTDATA_ m_MapPointData = null;
    /// <summary>
    /// Opens the next step for m_MapPointData: another window, a server request whose reply handler
    /// continues, or the area list through SetMapArea; CAMPAIGN, CASINO and BOSS only log.
    /// </summary>
    public void ToNextArea()
    {
        // An empty list means the big map was never built on this instance, as when ObjShow
        // restores page 2; building it also sets m_MapPointData for MAP_MAIN while MAP_HAND is
        // unset.
        if (m_MapPointObjs.Count == 0)
            SetMapPoint();

        // Coordinates the focus coroutines scroll the big map to.
        MainScreen.m_MapPointPos = new Vector2(m_MapPointData.aBuildPlace[0], m_MapPointData.aBuildPlace[1]);
        if (m_MapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAP_SP)
            PlayerPrefs.SetInt("ESTSMapPointDataID", (int)m_MapPointData.id);

        List<_AREADATA_> areaSource = new List<_AREADATA_>();
        bool bNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.MAP_HAND);
        switch (m_MapPointData.cMapType)
        {
            // The area list is not built here: C2M_LoadSPArea is answered through
            // OnM2C_LoadSPArea, which calls SetMapArea.
            case _MAPPOINTDATA_.MAP_TYPE.MAP_ISLAND:
                {
                    if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_ISLAND))
                        NewHandWnd.ShowNewHand(10, null);
                    m_Descation.text = m_MapPointData.pMapPointDesc;
                    m_NowMapType = MapType.SPEvent;
                    NetworkTasks.NetworkTask.PostPacket(new C2M_LoadSPArea());
                }
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_CAMPAIGN:
                Debug.Log("CAMPAIGN");
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_CASINO:
                Debug.Log("CASINO");
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_PVP:
                {
                    if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_HELPER))
                        NewHandWnd.ShowNewHand(43, null);
                    MainScreen.self.OpenPvPWnd();
                    MainScreen.self.ChangeTitleAndBg(8201, "MapTitleBG", "mainscreen_bg", "ui01");
                }
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_PVE:
                {   //要等級30升級了之後，才會開
                    // The level is checked again at this point, since ToNextArea can also be
                    // reached from ObjShow on page 2 without the SetMapPoint filter.
                    if (GData.PlayerParams.m_SelfData.nLevel < 30)
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500.0f), _STRINGDATA_.GetString(8309), null, false);
                        return;
                    }
                    NetworkTasks.NetworkTask.PostPacket(new C2M_PvEData());
                }
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_BOSS:
                Debug.Log("BOSS");
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_TOWER:
                {
                    NetworkTasks.NetworkTask.PostPacket(new C2M_GetPointCollection());
                }
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_SP:
                {
                    // This help window opens only when its own flag is unset and MAP_HAND is
                    // already set.
                    if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_SP) && !bNewHand)
                        NewHandWnd.ShowNewHand(9, null);

                    m_NowMapType = MapType.MainQuest;
                    m_Descation.text = m_MapPointData.pMapPointDesc;
                    // Tower areas that belong to this point's id.
                    areaSource = _AREADATA_.GetAreaData(_AREADATA_.Type.TOWER, true, m_MapPointData.id);
                    SetMapArea(areaSource);
                }
                break;
            case _MAPPOINTDATA_.MAP_TYPE.MAP_MAIN:
                {
                    if (bNewHand)
                        NewHandWnd.ShowNewHand(4, null);
                    m_NowMapType = MapType.MainQuest;
                    m_Descation.text = m_MapPointData.pMapPointDesc;
                    // All quest areas, not tied to the point.
                    areaSource = _AREADATA_.GetAreaData(_AREADATA_.Type.QUEST, false);
                    SetMapArea(areaSource);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds the SP area list from the reply: each entry's uMapID is looked up as an area, and
    /// each distinct uAnnPicID becomes one picture, taken at the first entry whose area
    /// prerequisite has rate exactly 1. Example: entries (A, pic 5) with prerequisite rate 0 and
    /// (B, pic 5) with rate 1 add pic 5 once, at B.
    /// </summary>
    public void OnM2C_LoadSPArea(M2C_LoadSPArea recvparam)
    {
        List<_AREADATA_> areaSource = new List<_AREADATA_>();
        List<uint> uAnnPicIds = new List<uint>();
        for (int i = 0; i < recvparam.aSPMapDatas.Length; ++i)
        {
            areaSource.Add(_GAMEDATA_<uint, _AREADATA_>.GetData(recvparam.aSPMapDatas[i].uMapID));

            if (!uAnnPicIds.Contains(recvparam.aSPMapDatas[i].uAnnPicID))
            {   //deteck whether before map rate or not
                if (GData.PlayerParams.GetMapRate(_GAMEDATA_<uint, _AREADATA_>.GetData(recvparam.aSPMapDatas[i].uMapID).uPreMap) == 1)
                {   //the previous data has cleared , the status will add to announce list
                    uAnnPicIds.Add(recvparam.aSPMapDatas[i].uAnnPicID);
                }
            }
        }
        // SetMapArea hides the announcement area and its arrows and stops all coroutines, so
        // InitAnnounce must run after it to show the pictures and start the timer.
        SetMapArea(areaSource);
        InitAnnounce(uAnnPicIds, recvparam.aSPMapDatas);
    }

    /// <summary>
    /// Compass toggle: shows the small map and hides the change-map button while it is open.
    /// </summary>
    private void OnConpass(GameObject obj)
    {
        if (m_bDiplay)
            return;

        m_bOpen = !m_bOpen;

        m_SmallMapArea.SetActive(m_bOpen);
        m_ChangeMapBtn.SetActive(!m_bOpen);
    }

    /// <summary>
    /// Slides the main map panel in or out; Init also hooks this to the panel itself, so a click on
    /// the shown panel closes it.
    /// </summary>
    private void OnChangeMap(GameObject obj)
    {
        if (m_bOpen)
            return;

        m_bDiplay = !m_bDiplay;
        StartCoroutine(MoveMainPoint(m_bDiplay));
    }

    /// <summary>
    /// Snaps the panel to one end and tweens it to the other in 0.3 s: opening goes from x 720 to x
    /// 25, closing goes back. yield break ends the coroutine on its first step.
    /// </summary>
    private IEnumerator MoveMainPoint(bool bOpen)
    {
        TweenPosition TP_MainMapPointArea = m_MainMapArea.gameObject.GetComponent<TweenPosition>();
        m_MainMapArea.transform.position = !bOpen ? v3MapAreaFrom : v3MapAreaTo;
        TP_MainMapPointArea.from = bOpen ? v3MapAreaFrom : v3MapAreaTo;
        TP_MainMapPointArea.to = bOpen ? v3MapAreaTo : v3MapAreaFrom;
        TP_MainMapPointArea.duration = 0.3f;
        TP_MainMapPointArea.Reset();
        TP_MainMapPointArea.Play(true);
        yield break;
    }

    /// <summary>
    /// Scrolls the big map to MainScreen.m_MapPointPos in one step, for Create with bLockPos. The
    /// panel moves by −p and its clip range by +p, moving the content under a fixed window: p =
    /// (200, 100) shifts the content 200 left and 100 down.
    /// </summary>
    private IEnumerator FocusMapPoint()
    {

        m_BigMapDragPanel.gameObject.transform.localPosition -= new Vector3(MainScreen.m_MapPointPos.x, MainScreen.m_MapPointPos.y, 0);
        m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(MainScreen.m_MapPointPos.x, MainScreen.m_MapPointPos.y, 0, 0);

        yield break;
    }

    #region Old FocusMapPointByArea
    /// <summary>
    /// Started by name from SetSelectStageArea on its first call: hides every other big-map point,
    /// scrolls to the selection over m_nFocusFrames frames, enlarges the point and, for main
    /// quests, slides the description in.
    /// </summary>
    private IEnumerator FocusMapPointByArea()
    {
        foreach (MapPointObj mapPoint in m_MapPointObjs)
        {
            // Records are compared by reference, so the selection must be the same object the
            // point was built from.
            if (mapPoint.m_MapPointData != m_MapPointData)
            {
                mapPoint.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("mapPoint.m_MapPointData == m_MapPointData");
                m_MapPointObj = mapPoint.gameObject;
            }
        }

        // Target offset of the focus scroll. For main quests it is shifted 230 units in x; in
        // every case it is shifted 210 units in y. Each of the m_nFocusFrames moves one tenth of
        // it.
        float posx = m_BigMapDragPanel.gameObject.transform.localPosition.x + (MainScreen.m_MapPointPos.x + (m_NowMapType == MapType.MainQuest ? 230 : 0));
        float posy = m_BigMapDragPanel.gameObject.transform.localPosition.y + (MainScreen.m_MapPointPos.y - 210);
        // Example with the panel at (0, 0) and a main quest point at (100, 300): posx = 100 + 230
        // = 330 and posy = 300 − 210 = 90, so each frame moves 33 and 9.
        for (int i = 0; i < m_nFocusFrames; i++)
        {
            m_BigMapDragPanel.gameObject.transform.localPosition -= new Vector3(posx / m_nFocusFrames, posy / m_nFocusFrames, 0);
            m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(posx / m_nFocusFrames, posy / m_nFocusFrames, 0, 0);
            yield return null;
        }

        if (m_MapPointObj != null)
        {
            Debug.Log("m_MapPointObj != null");
            // Scales the selected point from 1 to 1.3 over 0.3 s.
            TweenScale TP_MapPointObj = m_MapPointObj.GetComponent<TweenScale>();
            TP_MapPointObj.from = new Vector3(1.0f, 1.0f, 1.0f);
            TP_MapPointObj.to = new Vector3(1.3f, 1.3f, 1.0f);
            TP_MapPointObj.duration = 0.3f;
            TP_MapPointObj.Reset();
            TP_MapPointObj.Play(true);
        }

        if (m_NowMapType == MapType.MainQuest)
        {
            m_Descation.text = m_MapPointData.pMapPointDesc;
            m_DescationArea.transform.localPosition = v3MapAreaFrom;
            TweenPosition TP_DescationArea = m_DescationArea.gameObject.GetComponent<TweenPosition>();
            TP_DescationArea.from = v3MapAreaFrom;
            TP_DescationArea.to = v3MapAreaTo;
            TP_DescationArea.duration = 0.3f;
            TP_DescationArea.Reset();
            TP_DescationArea.Play(true);
        }

        yield break;
    }
    #endregion

    #region Focus MapPoint With 完美 Effect

    /// <summary>
    /// Hides every map point except the selected one, scrolls the big map to it over m_nFocusFrames
    /// frames, then slides in the area list, enlarges the point and, for main quests, slides in the
    /// description.
    /// </summary>
    private IEnumerator FocusMapPointByAreaAnime()
    {
        foreach (MapPointObj mapPoint in m_MapPointObjs)
        {
            if (mapPoint.m_MapPointData != m_MapPointData)
                mapPoint.gameObject.SetActive(false);
            else
                m_MapPointObj = mapPoint.gameObject;
        }

        // Same target as in FocusMapPointByArea; in SPEvent mode the 230 shift is dropped, so a
        // point at x 400 with the panel at x −50 gives posx 350, 35 per frame.
        float posx = m_BigMapDragPanel.gameObject.transform.localPosition.x + (MainScreen.m_MapPointPos.x + (m_NowMapType == MapType.MainQuest ? 230 : 0));
        float posy = m_BigMapDragPanel.gameObject.transform.localPosition.y + (MainScreen.m_MapPointPos.y - 210);
        for (int i = 0; i < m_nFocusFrames; i++)
        {
            m_BigMapDragPanel.gameObject.transform.localPosition -= new Vector3(posx / m_nFocusFrames, posy / m_nFocusFrames, 0);
            m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(posx / m_nFocusFrames, posy / m_nFocusFrames, 0, 0);
            yield return null;
        }

        // After the scroll the area list rises from y −640 to its place in 0.3 s.
        m_MapArea.SetActive(true);
        m_MapArea.transform.localPosition = v3AreaFrom;
        TweenPosition TP_MapArea = m_MapArea.gameObject.GetComponent<TweenPosition>();
        TP_MapArea.from = v3AreaFrom;
        TP_MapArea.to = v3AreaTo;
        TP_MapArea.duration = 0.3f;
        TP_MapArea.Reset();
        TP_MapArea.Play(true);

        if (m_MapPointObj != null)
        {
            TweenScale TP_MapPointObj = m_MapPointObj.GetComponent<TweenScale>();
            TP_MapPointObj.from = new Vector3(1.0f, 1.0f, 1.0f);
            TP_MapPointObj.to = new Vector3(1.3f, 1.3f, 1.0f);
            TP_MapPointObj.duration = 0.3f;
            TP_MapPointObj.Reset();
            TP_MapPointObj.Play(true);
        }

        if (m_NowMapType == MapType.MainQuest)
        {
            m_DescationArea.transform.localPosition = v3MapAreaFrom;
            TweenPosition TP_DescationArea = m_DescationArea.gameObject.GetComponent<TweenPosition>();
            TP_DescationArea.from = v3MapAreaFrom;
            TP_DescationArea.to = v3MapAreaTo;
            TP_DescationArea.duration = 0.3f;
            TP_DescationArea.Reset();
            TP_DescationArea.Play(true);
        }

        yield break;
    }
    #endregion

    /// <summary>
    /// Rebuilds the area buttons for list and shows the area page. Only the first call, while
    /// m_bIsSetting is false, parks the list off-screen and starts the slide-in animation; later
    /// calls replace the buttons in place.
    /// </summary>
    private void SetMapArea(List<_AREADATA_> list)      //Button
    {
        if (!m_bIsSetting)
        {
            m_MapArea.transform.localPosition = v3AreaFrom;
        }

        m_BigMapArea.SetActive(true);
        m_SelectMapArea.SetActive(true);
        m_SelectStageArea.SetActive(false);
        m_AnnounceArea.SetActive(false);
        m_NextAnnBtn.SetActive(false);
        m_PrevAnnBtn.SetActive(false);
        m_SmallMapArea.SetActive(false);
        m_CompassBtn.SetActive(false);
        m_ChangeMapBtn.SetActive(false);
        // The main map panel and both toggles are reset because their buttons are hidden on this
        // page.
        m_MainMapArea.gameObject.transform.localPosition = v3MapAreaFrom;
        m_bOpen = false;
        m_bDiplay = false;

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.MAP_AREA_WND);

        // DestroyImmediate removes the old buttons now, so the Reposition below sees only the new
        // ones; the second loop removes any grid child the list did not hold.
        foreach (MenuBtn01 btn in m_MapAreaBtns)
        {
            DestroyImmediate(btn.gameObject);
        }
        m_MapAreaBtns.Clear();

        foreach (Transform GridObj in m_MapAreaGrid.transform)
        {
            DestroyImmediate(GridObj.gameObject);
        }

        foreach (_AREADATA_ areaData in list)
        {
            uint nPreDataID = 0;
            if(areaData != null)
            { nPreDataID = areaData.uPreMap; }
            else continue;
            
            byte cPrevMapRate = GData.PlayerParams.GetMapRate(nPreDataID);

            // Locked areas, whose prerequisite has rate 0, are skipped, except JP main quest ones,
            // which are shown greyed below.
            if ((nPreDataID > 0 && cPrevMapRate == 0 && !GData.CheckCountry_JP()) ||
                (nPreDataID > 0 && cPrevMapRate == 0 && GData.CheckCountry_JP() && m_NowMapType != MapType.MainQuest))
                continue;

            MenuBtn01 temp_MenuBtn01 = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();

            switch (m_NowMapType)
            {
                case MapType.MainQuest:
                    temp_MenuBtn01.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_red", "ui05", true);
                    break;
                case MapType.SPEvent:
                    temp_MenuBtn01.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_blue", "ui05", true);
                    break;
            }

            temp_MenuBtn01.gameObject.SetActive(true);
            temp_MenuBtn01.transform.parent = m_MapAreaGrid.transform;
            temp_MenuBtn01.transform.localPosition = Vector3.zero;
            temp_MenuBtn01.m_Text.text = areaData.pName;
            temp_MenuBtn01.m_DragContent.draggablePanel = m_AreaDragPanel;
            temp_MenuBtn01.m_ParaUInt = areaData.id;
            // Gives the sort at the end its order: ids 101 and 102 become 99899 and 99898, so 102
            // sorts first.
            temp_MenuBtn01.name = (100000 - areaData.id).ToString();
            UIEventListener.Get(temp_MenuBtn01.gameObject).onClick += this.GoToSetStageArea;

            // The status follows the area's last map: a rate above zero marks CLEAR, otherwise
            // NEW. An area with no maps ends SetMapArea here, so later areas get no button and the
            // sort and focus steps do not run.
            uint[] areaMaps = _MAPDATA_.GetAreaMaps(areaData.id);
            if (areaMaps == null || areaMaps.Length == 0)
                return;
            if (GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) > 0)
                temp_MenuBtn01.OpenStatusObj(MenuBtn01.StatusType.CLEAR);
            else
                temp_MenuBtn01.OpenStatusObj(MenuBtn01.StatusType.NEW);

            // JP locked main quest area: grey, click handlers removed, no status.
            if ((nPreDataID > 0 && cPrevMapRate == 0 && GData.CheckCountry_JP() && m_NowMapType == MapType.MainQuest))
            {
                temp_MenuBtn01.m_BackGround.color = Color.gray;
                UIEventListener.Get(temp_MenuBtn01.gameObject).onClick = null;
                temp_MenuBtn01.OpenStatusObj(MenuBtn01.StatusType.NONE);
            }

            // Event label for TOWER and SP areas: a server set applies when its area matches, its
            // start is 0 or already past and its end is 0 or not yet reached. The break leaves the
            // loop with the label set; every other set clears it, so a label survives only when an
            // active set is found, and the first one wins.
            if (areaData.type == _AREADATA_.Type.TOWER || areaData.type == _AREADATA_.Type.SP)
            {
                foreach (ServerSet data in MainScreen.self.m_ServerSet)
                {
                    if (data.uArea == areaData.id)
                    {
                        if (data.lST == 0 || data.lST < GData.PlayerParams.GetServerTimeTicks())
                        {
                            if (data.lED == 0 || data.lED >= GData.PlayerParams.GetServerTimeTicks())
                            {
                                switch (data.uType)
                                {
                                    case (uint)A2M_ImportantInfo.ACTIVITY_INFO_TYPE.AIT_AP: temp_MenuBtn01.m_ActiveInfo.text = _STRINGDATA_.GetString(4709); break;
                                    case 3: temp_MenuBtn01.m_ActiveInfo.text = _STRINGDATA_.GetString(4707); break;
                                    case 2: temp_MenuBtn01.m_ActiveInfo.text = _STRINGDATA_.GetString(4708); break;
                                    case 1: temp_MenuBtn01.m_ActiveInfo.text = _STRINGDATA_.GetString(4706); break;
                                    default: temp_MenuBtn01.m_ActiveInfo.text = string.Empty; break;
                                }
                                // A nonzero end time is handed to the button; with no end the
                                // timer text is blanked.
                                if (data.lED != 0)
                                    temp_MenuBtn01.m_EDTime = data.lED;
                                else
                                    temp_MenuBtn01.m_Timer.text = string.Empty;
                                break;
                            }
                        }
                    }
                    temp_MenuBtn01.m_ActiveInfo.text = string.Empty;
                }
            }

            // Recommendation button shown when the area lists a group or heroes.
            if (areaData.cRecommendGroup > 0 || areaData.uRecommendHeros > 0)
            {
                temp_MenuBtn01.m_RecommendBtn.gameObject.SetActive(true);
                UIEventListener.Get(temp_MenuBtn01.m_RecommendBtn.gameObject).onClick += this.OpenRecommendTip;
            }

            m_MapAreaBtns.Add(temp_MenuBtn01);
        }

        m_MapAreaGrid.SetStartValue(true);
        // Ascending names mean descending area ids.
        m_MapAreaBtns.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));
        m_MapAreaGrid.Reposition();

        // Stops every coroutine on this component, including the announcement timer and any page
        // slide, before the focus coroutines start; anything started before this call is
        // cancelled.
        StopAllCoroutines();
        // JP main quest lists scroll to the first NEW area.
        if (GData.CheckCountry_JP() && m_NowMapType == MapType.MainQuest)
            StartCoroutine("FocusMap");
        if (!m_bIsSetting)
            StartCoroutine("FocusMapPointByAreaAnime");
        m_bIsSetting = true;
    }

    /// <summary>
    /// Rebuilds the announcement pictures, one per id, placed 720 apart in x (0, 720, 1440…), each
    /// holding the reply entries with its picture id. With two or more, the arrows appear and
    /// TimeMove starts auto-paging.
    /// </summary>
    private void InitAnnounce(List<uint> uAnnPicIds, DB_SPMAP_DATA[] aSPMapData)
    {
        m_AnnounceArea.gameObject.transform.parent.gameObject.SetActive(true);
        m_AnnounceArea.gameObject.SetActive(true);

        #region Destroy Prefab
        // Destroy is deferred, so the loop keeps its count; DetachChildren then empties the area
        // at once.
        for (int i = 0; i < m_AnnounceArea.gameObject.transform.childCount; ++i)
        {
            Destroy(m_AnnounceArea.gameObject.transform.GetChild(i).gameObject);
        }
        #endregion
        m_MapAnnPicObjList.Clear();
        m_CharaPanelList.Clear();
        m_ObjStartPos.Clear();
        m_AnnounceArea.gameObject.transform.DetachChildren();

        int i_dist = 0;
        foreach (uint uAnnPic in uAnnPicIds)
        {
            // Every picture gets the same start position, which the page effects use as a world
            // position.
            m_ObjStartPos.Add(new Vector3(0.0f, 60.0f, -50.0f));

            MapAnnPicObj annPicObj = null;
            annPicObj = GData.dataLoadManager.LoadObject("MapAnnPicObj", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
            NGUITools.SetActive(annPicObj.gameObject, true);
            annPicObj.transform.parent = m_AnnounceArea.transform;
            annPicObj.transform.localPosition = new Vector3((float)i_dist, 0.0f, 0.0f);
            annPicObj.SetPic(uAnnPic.ToString(), null);
            // Clicking the picture picks the area to open from these entries.
            annPicObj.m_SPMapDatas = aSPMapData.ToList().FindAll(x => x.uAnnPicID == uAnnPic).ToArray();
            annPicObj.name = (100000 - uAnnPic).ToString();
            UIEventListener.Get(annPicObj.gameObject).onClick += this.GoToSetStageArea_Ann;
            m_MapAnnPicObjList.Add(annPicObj);
            m_CharaPanelList.Add(annPicObj.gameObject.GetComponent<UIPanel>());
            i_dist += m_nMovePos;
        }

        m_nindex = 0;
        if (m_MapAnnPicObjList.Count > 1)
        {
            m_NextAnnBtn.SetActive(true);
            m_PrevAnnBtn.SetActive(true);
            StartCoroutine("TimeMove");
        }
    }

    /// <summary>
    /// Opens the first area in the picture's entries whose last map is not cleared; if all are
    /// cleared, the last entry's area is used. Example: A cleared, B and C not gives B. An area
    /// with no maps ends the handler without opening anything.
    /// </summary>
    private void GoToSetStageArea_Ann(GameObject go)
    {
        MapAnnPicObj annPicObj = go.GetComponent<MapAnnPicObj>();
        uint nAreaID = 0;
        foreach (DB_SPMAP_DATA mapData in annPicObj.m_SPMapDatas.ToList())
        {
            nAreaID = mapData.uMapID;
            uint[] areaMaps = _MAPDATA_.GetAreaMaps(mapData.uMapID);
            if (areaMaps == null || areaMaps.Length == 0)
                return;
            if (GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) > 0)
                continue;
            else
                break;
        }

        if (annPicObj == null || _GAMEDATA_<uint, _AREADATA_>.GetData(nAreaID) == null)
            return;

        // The area buttons go to ShowMenu with an offset of x +700 each, and the area id comes
        // back through GoToSetStageAreaCallBack.
        MainScreen.self.ShowMenu(base.gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(), Enumerable.Repeat<Vector3>(new Vector3(700.0f, 0.0f, 0.0f), m_MapAreaBtns.Count).ToArray(), false, false, GoToSetStageAreaCallBack, nAreaID);
    }

    /// <summary>
    /// Area button click; the area id travels in m_ParaUInt.
    /// </summary>
    private void GoToSetStageArea(GameObject go)
    {
        MenuBtn01 temp_Btn = go.GetComponent<MenuBtn01>();

        if (temp_Btn == null || _GAMEDATA_<uint, _AREADATA_>.GetData(temp_Btn.m_ParaUInt) == null)
            return;

        // Main quests outside JP and SP lists go through ShowMenu with offsets −700 and +700; JP
        // main quests open the stage list directly.
        switch (m_NowMapType)
        {
            case MapType.MainQuest:
                if (!GData.CheckCountry_JP())
                    MainScreen.self.ShowMenu(base.gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(), Enumerable.Repeat<Vector3>(new Vector3(-700.0f, 0.0f, 0.0f), m_MapAreaBtns.Count).ToArray(), false, false, GoToSetStageAreaCallBack, temp_Btn.m_ParaUInt);
                else
                    GoToSetStageAreaCallBack(temp_Btn.m_ParaUInt);
                break;
            case MapType.SPEvent:
                MainScreen.self.ShowMenu(base.gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(), Enumerable.Repeat<Vector3>(new Vector3(700.0f, 0.0f, 0.0f), m_MapAreaBtns.Count).ToArray(), false, false, GoToSetStageAreaCallBack, temp_Btn.m_ParaUInt);
                break;
        }
    }

    /// <summary>
    /// ShowMenu callback: the first argument must be a boxed uint, as the area ids passed above
    /// are; any other type throws InvalidCastException on the cast.
    /// </summary>
    private void GoToSetStageAreaCallBack(params object[] callObjs)
    {
        if (callObjs == null || callObjs.Length == 0)
            return;

        uint nAreaID = (uint)callObjs[0];
        SetSelectStageArea(nAreaID);
    }

    /// <summary>
    /// The recommend button sits under its area button, whose m_ParaUInt names the area.
    /// </summary>
    private void OpenRecommendTip(GameObject obj)
    {
        GameObject parentObj = obj.transform.parent.gameObject;
        if (parentObj == null)
            return;

        MenuBtn01 Btn = parentObj.GetComponent<MenuBtn01>();
        if (Btn == null)
            return;

        uint uAreaID = Btn.m_ParaUInt;
        _AREADATA_ areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);
        if (areaData == null)
            return;
        RecommendWnd.Create("RecommendWnd", "ResGUI/MapWnd/");
        RecommendWnd.m_Self.transform.parent = GData.m_MainPanel.transform;
        RecommendWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1500.0f);
        RecommendWnd.m_Self.gameObject.SetActive(true);
        RecommendWnd.m_Self.SetData(areaData);
    }

    /// <summary>
    /// Shows the next picture, wrapping: with 3 pictures and index 2, index becomes 0 and the
    /// outgoing one 2. StopAllCoroutines cancels the pending TimeMove, so the 3 s wait restarts
    /// once the slide ends.
    /// </summary>
    private void NextPage(object obj)
    {
        if (m_bIsMoving == false)
        {
            m_nindex += 1;
            m_nOutgoingIndex = m_nindex - 1;
            if (m_nindex >= m_MapAnnPicObjList.Count)
            {
                m_nindex = 0;
                m_nOutgoingIndex = m_MapAnnPicObjList.Count - 1;
            }

            m_bIsMoving = true;
            m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(DetailNextPageEffect(
                                m_CharaPanelList[m_nindex].gameObject,
                                m_CharaPanelList[m_nOutgoingIndex].gameObject,
                                m_ObjStartPos[m_nindex],
                                m_ObjStartPos[m_nOutgoingIndex],
                                m_CharaPanelList[m_nindex],
                                m_CharaPanelList[m_nOutgoingIndex]));
        }
    }

    /// <summary>
    /// Shows the previous picture, wrapping 0 to the last. DetailFrontPageEffect takes the outgoing
    /// picture first and the incoming one second, the reverse of NextPage.
    /// </summary>
    private void FrontPage(object obj)
    {
        if (m_bIsMoving == false)
        {
            m_nindex -= 1;
            m_nOutgoingIndex = m_nindex + 1;
            if (m_nindex < 0)
            {
                m_nindex = m_MapAnnPicObjList.Count - 1;
                m_nOutgoingIndex = 0;
            }

            m_bIsMoving = true;
            m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(DetailFrontPageEffect(
                                m_CharaPanelList[m_nOutgoingIndex].gameObject,
                                m_CharaPanelList[m_nindex].gameObject,
                                m_ObjStartPos[m_nOutgoingIndex],
                                m_ObjStartPos[m_nindex],
                                m_CharaPanelList[m_nOutgoingIndex],
                                m_CharaPanelList[m_nindex]));

        }
    }

    /// <summary>
    /// Waits a frame so the grid has placed the buttons, then scrolls the area list by the y of the
    /// first NEW button in sorted order.
    /// </summary>
    private IEnumerator FocusMap()
    {
        yield return null;

        MenuBtn01 btn = m_MapAreaBtns.Find(x => x.m_StatusType == MenuBtn01.StatusType.NEW);
        if (btn != null)
        {
            m_AreaDragPanel.gameObject.transform.localPosition -= new Vector3(0, btn.transform.localPosition.y, 0);
            m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(0, btn.transform.localPosition.y, 0, 0);
        }
    }

    /// <summary>
    /// Auto-paging: 3 s after each slide ends, NextPage starts the next one.
    /// </summary>
    private IEnumerator TimeMove()
    {
        yield return new WaitForSeconds(3.0f);
        NextPage(null);
    }

    /// <summary>
    /// Obj, the incoming picture, slides from 720 right of StartPos to StartPos and fades in while
    /// FrontObj slides 720 left and fades out, over m_fMoveTime. At 0.15 s the factor is 0.5: Obj
    /// sits 360 right of its start at alpha 0.5.
    /// </summary>
    private IEnumerator DetailNextPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 MovDis = new Vector3(m_nMovePos, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveTime;
            Obj.transform.position = StartPos + MovDis * (1.0f - fFactor);
            FrontObj.transform.position = FrontStartPos - MovDis * fFactor;
            Panel.SetAlphaRecursive(fFactor, false);
            FrontPanel.SetAlphaRecursive(1.0f - fFactor, false);
            yield return new WaitForEndOfFrame();
        }

        // The loop exits before the factor reaches 1, so the end state is set exactly here; the
        // outgoing picture is deactivated, input is released and the timer restarted.
        Obj.transform.position = StartPos;
        FrontObj.transform.position = FrontStartPos - MovDis;
        Panel.SetAlphaRecursive(1.0f, false);
        FrontPanel.SetAlphaRecursive(0.0f, false);
        FrontObj.SetActive(false);
        m_bIsMoving = false;
        StartCoroutine("TimeMove");
    }

    /// <summary>
    /// Reverse slide: Obj, the outgoing picture, moves 720 right and fades out while FrontObj, the
    /// incoming one, comes from 720 left of its start and fades in.
    /// </summary>
    private IEnumerator DetailFrontPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 MovDis = new Vector3(m_nMovePos, 0.0f, 0.0f);
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveTime;
            Obj.transform.position = StartPos + MovDis * fFactor;
            FrontObj.transform.position = FrontStartPos - MovDis * (1.0f - fFactor);
            Panel.SetAlphaRecursive(1.0f - fFactor, false);
            FrontPanel.SetAlphaRecursive(fFactor, false);
            yield return new WaitForEndOfFrame();
        }

        Obj.transform.position = StartPos + MovDis;
        FrontObj.transform.position = FrontStartPos;
        Panel.SetAlphaRecursive(0.0f, false);
        FrontPanel.SetAlphaRecursive(1.0f, false);
        Obj.SetActive(false);
        m_bIsMoving = false;
        StartCoroutine("TimeMove");
    }

    /// <summary>
    /// Opens the stage list of the first area button; needs at least one button.
    /// </summary>
    public void NewHandSetSelectStageArea()
    {
        SetSelectStageArea(m_MapAreaBtns[0].m_ParaUInt);    
    }

    /// <summary>
    /// Shows the stage list of uAreaID: sets the raid toggle from the item count and the saved
    /// choice, then rebuilds the stages. The first call, while m_bIsSetting is false, starts
    /// FocusMapPointByArea; later calls skip it.
    /// </summary>
    public void SetSelectStageArea(uint uAreaID, bool bAddBackKey = false)
    {
        if (!m_bIsSetting)
        {
            m_bIsSetting = true;
            StartCoroutine("FocusMapPointByArea");
        }

        // Builds the big map when this instance has none, as when ObjShow restores page 3.
        if (m_MapPointObjs.Count == 0)
            SetMapPoint();

        m_BigMapArea.SetActive(true);
        m_SelectMapArea.SetActive(false);
        m_SelectStageArea.SetActive(true);
        m_SmallMapArea.SetActive(false);
        m_CompassBtn.SetActive(false);
        m_ChangeMapBtn.SetActive(false);
        m_bOpen = false;

        m_uAreaID = uAreaID;

        // DestroyImmediate clears the old stage objects before InitSelectStageArea adds new ones
        // to the grid.
        foreach (MapObj map in m_MapObjList)
        {
            if (map != null)
                DestroyImmediate(map.gameObject);
        }
        m_MapObjList.Clear();

        DB_ITEM_DATA raid = GData.PlayerParams.FindItem(252);
        // Without item 252, raid mode is turned off and saved as off, and the button stays visible
        // only when CheckCountry_CH or CheckCountry_TI holds; with the item, the saved choice is
        // restored.
        if (raid == null || raid.uNum == 0)
        {
            m_bRaids = false;
            PlayerPrefs.SetInt("Raids", 0);
            m_RaidsButton.SetActive(GData.CheckCountry_CH() || GData.CheckCountry_TI());
            m_RaidsCheck.SetActive(m_bRaids);
        }
        else
        {
            m_bRaids = PlayerPrefs.GetInt("Raids") == 0 ? false : true;
            m_RaidsButton.SetActive(true);
            m_RaidsCheck.SetActive(m_bRaids);
        }

        InitSelectStageArea(uAreaID);

        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.MAP_HAND) == false
            && MainScreen.self.m_NewHandWnd != null) //第二次進來有新手才會執行
            MainScreen.self.NewHandCallBackDo();

        // Area data under uAreaID / 100, so 30105 gives 301; an SP record there switches the list
        // type to SPEvent.
        _AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID / 100);
        if (data != null && data.type == _AREADATA_.Type.SP)
            m_NowMapType = MapType.SPEvent;

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_AREA_WND, BackKeys.BackBtnType.MAP_WND);
    }

    /// <summary>
    /// Fills the stage grid for an area that passes CheckArea. A stage is skipped when the stage
    /// with the id one lower has rate 0, so with rates 3, 1, 0, 0 the first three show; raid mode
    /// also drops unplayed stages, leaving the first two.
    /// </summary>
    private void InitSelectStageArea(uint uAreaID)
    {
        _AREADATA_ data = CheckArea(uAreaID);
        if (data == null)
            return;

        m_uAreaID = uAreaID;
        UpdateMap();

        uint[] mapIDs = _MAPDATA_.GetAreaMaps(uAreaID);
        int index = 1;
        foreach (uint mapid in mapIDs)
        {   //因為要地圖關卡順序
            uint mapIndex = _MAPDATA_.MapIndex(mapid);
            if (mapIndex > 1 && GData.PlayerParams.GetMapRate(mapid - 1) == 0)                  //前一小關是0
                continue;
            uint mapRate = GData.PlayerParams.GetMapRate(mapid);                                //此小關次數
            if (m_bRaids && mapRate <= 0)
                continue;
            MapObj temp_MapObj = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
            temp_MapObj.transform.parent = m_MapGrid.transform;
            temp_MapObj.gameObject.name = index.ToString();
            temp_MapObj.transform.localPosition = Vector3.zero;
            temp_MapObj.transform.eulerAngles = Vector3.zero;
            temp_MapObj.transform.localScale = Vector3.one;
            NGUITools.SetActive(temp_MapObj.gameObject, true);

            temp_MapObj.SetMap(mapid);
            index++;

            // Normal mode shows the played status, a tap opens
            // MainScreen.OpenInviteFriendBattleWnd and a long press the drop list; raid mode hides
            // the status, tints by rate and sends raids on tap.
            if (!m_bRaids)
            {
                temp_MapObj.SetStatus(mapRate != 0);
                temp_MapObj.m_OnClickMapObj = this.OpenInviteFriendWnd;
                temp_MapObj.m_OnClickLongMapObj = this.OpenItemDropListWnd;
            }
            else
            {
                temp_MapObj.m_MapStatus.gameObject.SetActive(false);
                if (mapRate > 0)
                    temp_MapObj.m_BG.color = new Color(0, 1, (float)0.5);
                else
                    temp_MapObj.m_BG.color = new Color(0, (float)0.25, (float)0.125);
                temp_MapObj.m_OnClickMapObj = this.OnSendRaids;
                temp_MapObj.m_OnClickLongMapObj = this.OpenItemDropListWnd;
            }

            m_MapObjList.Add(temp_MapObj);
        }

        // Renames stages for the grid order: with 3 stages the names 1, 2, 3 become 2, 1, 0 after
        // num − index, then 104, 101, 102, even values getting +102 and odd ones +100.
        int num = m_MapObjList.Count;
        foreach (MapObj child in m_MapObjList)
        {
            if (int.TryParse(child.name, out index))
            {
                index = num - index;            //順排反排讓方位對
                if (index % 2 == 0)
                {
                    child.name = (index+102).ToString();
                }
                else
                {
                    child.name = (index+100).ToString();
                }
            }
        }
        m_MapGrid.Reposition();
    }

    /// <summary>
    /// Sets the area header: TOWER areas show m_uAreaID % 1000 in string 3501 (2007 gives "7"), SP
    /// areas string 3503. A name starting with "[" loses its first eight characters.
    /// </summary>
    private void UpdateMap()
    {
        _AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID);
        if (data.type == _AREADATA_.Type.TOWER)
            m_AreaCh.text = string.Format(_STRINGDATA_.GetString(3501), (m_uAreaID % 1000).ToString());
        else if (data.type == _AREADATA_.Type.SP)
            m_AreaCh.text = _STRINGDATA_.GetString(3503);
        else
            m_AreaCh.text = string.Empty;

        m_AreaName.text = data.pName.Substring(0, 1) == "[" ? data.pName.Remove(0, 8) : data.pName;
        m_AreaName.transform.parent.gameObject.SetActive(true);
        m_MapListWarning.SetActive(true);
    }

    /// <summary>
    /// Returns the area only when the id is nonzero, the record exists and any prerequisite map has
    /// a nonzero rate; null otherwise.
    /// </summary>
    private _AREADATA_ CheckArea(uint uAreaID)
    {
        if (uAreaID == 0)
            return null;

        _AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);
        if (data == null)
            return null;

        if (data.uPreMap > 0 && GData.PlayerParams.GetMapRate(data.uPreMap) == 0)     //如果前置關卡沒通過，就不給開
            return null;

        return data;
    }

    /// <summary>
    /// Opens the invite window for the first stage; needs a built stage list.
    /// </summary>
    public void NewHandOpenInviteFriendWnd()
    {
        OpenInviteFriendWnd(m_MapObjList[0]);
    }

    private void OpenInviteFriendWnd(MapObj Obj)
    {
        MainScreen.self.OpenInviteFriendBattleWnd(Obj.m_uMapID);
    }

    /// <summary>
    /// Opens the drop list 250 units in front of this window, only for stages whose data has
    /// cDropItem.
    /// </summary>
    private void OpenItemDropListWnd(MapObj Obj)
    {
        if (Obj != null)
        {
            _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(Obj.m_uMapID);
            if (data != null && data.cDropItem != null)
            {
                Vector3 temp_V3 = base.gameObject.transform.localPosition;
                temp_V3.z -= 250.0f;
                ItemListWnd.Create(base.transform.parent, temp_V3);

                ItemListWnd.m_Self.ObjShow(true);
                ItemListWnd.m_Self.SetData(data.cDropItem);
                ItemListWnd.m_Self.SetTitleLabel(data.pName);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_ITEMLIST_WND, BackKeys.BackBtnType.MAP_WND);
            }
        }
    }

    /// <summary>
    /// Toggles raid mode, saves it and rebuilds the stages. When CheckCountry_CH holds, turning it
    /// on needs the area's last map cleared, or an alert shows and nothing changes.
    /// </summary>
    private void OnCheckRaids(GameObject go)
    {
        uint[] areaMaps = _MAPDATA_.GetAreaMaps(m_uAreaID);
        if (!m_bRaids && GData.CheckCountry_CH() && GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500.0f), _STRINGDATA_.GetString(5043), null, false);
            return;
        }

        if (m_bRaids)
        {
            m_bRaids = false;
            PlayerPrefs.SetInt("Raids", 0);
            m_RaidsCheck.SetActive(false);
        }
        else
        {
            m_bRaids = true;
            PlayerPrefs.SetInt("Raids", 1);
            m_RaidsCheck.SetActive(true);
        }

        foreach (MapObj map in m_MapObjList)
        {
            if(map != null)
                DestroyImmediate(map.gameObject);
        }
        m_MapObjList.Clear();
        InitSelectStageArea(m_uAreaID);
    }

    /// <summary>
    /// Raids one stage. The count starts at the item count capped at 10; the AP cost is scaled by
    /// the dValue of an active AP event for area m_RaidsMapID / 100, truncated to int, so 15 × 0.5
    /// gives 7.
    /// </summary>
    private void OnSendRaids(MapObj Obj)
    {
        string itemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(252).pName;

        DB_ITEM_DATA raids = GData.PlayerParams.FindItem(252);
        if (raids == null || raids.uNum == 0)
        {
            MainScreen.SendNote(5040, new object[] { itemName });
            return;
        }
        uint raidCount = raids.uNum > 10 ? 10 : raids.uNum;

        m_RaidsMapID = Obj.m_uMapID;
        uint uAreaID = m_RaidsMapID / 100;
        _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_RaidsMapID);
        if (data == null)
            return;

        ServerSet serverSet = MainScreen.self.m_ServerSet.ToList().Find(set => set.uArea == uAreaID
                                                                  && (set.lST == 0 || set.lST < GData.PlayerParams.GetServerTimeTicks())
                                                                  && (set.lED == 0 || set.lED >= GData.PlayerParams.GetServerTimeTicks())
                                                                  && set.uType == (uint)A2M_ImportantInfo.ACTIVITY_INFO_TYPE.AIT_AP);
        int reducedAP = 0;
        if(serverSet != null)
            reducedAP = (int)(data.nCostAP * serverSet.dValue);
        else
            reducedAP = data.nCostAP;
        int nowAP = GData.PlayerParams.GetAP (GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());
        // When a single run costs more than the current AP, the alert offers AP recovery.
        if (reducedAP > nowAP)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300.0f), _STRINGDATA_.GetString(5001), RecoverAp);
            return;
        }
        // Caps the count by affordable runs: 7 items, 50 AP and cost 12 give 50 / 12 = 4 runs;
        // with cost 6, 8 runs are affordable and 7 stays.
        if (reducedAP > 0 && raids.uNum > (uint)(nowAP / reducedAP))
            raidCount = ((nowAP / reducedAP) > 10) ? 10 : (uint)(nowAP / reducedAP);
        m_RaidsCount = raidCount;

        // Offers one run or m_RaidsCount runs; with a count of 1 only the single run is offered.
        if (raidCount != 1)
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300.0f),
                string.Format(_STRINGDATA_.GetString(5041), itemName, raids.uNum),
                SendRaidsOne, SendRaidsTen, string.Format(_STRINGDATA_.GetString(5039), 1), string.Format(_STRINGDATA_.GetString(5039), raidCount));
        }
        else
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300.0f),
                string.Format(_STRINGDATA_.GetString(5041), itemName, raids.uNum),
                SendRaidsOne, null, string.Format(_STRINGDATA_.GetString(5039), 1), string.Empty);
        }
    }

    private void RecoverAp()
    {
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, new Vector3(0, 0, -1500.0f));
        MainScreen.self.m_RecoverApWnd.m_Tween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.RECOVER_AP_WND);
    }

    private void SendRaidsOne()
    {
        // Both senders need CanClickBtn(1) to pass and a stage chosen by OnSendRaids.
        if (GData.PlayerParams.CanClickBtn(1) && m_RaidsMapID != 0)
        {
            C2M_Raids raids = new C2M_Raids();
            raids.mapID = m_RaidsMapID;
            raids.count = 1;
            NetworkTasks.NetworkTask.PostPacket(raids);
        }
    }

    private void SendRaidsTen()
    {
        if (GData.PlayerParams.CanClickBtn(1) && m_RaidsMapID != 0)
        {
            C2M_Raids raids = new C2M_Raids();
            raids.mapID = m_RaidsMapID;
            raids.count = (int)m_RaidsCount;
            NetworkTasks.NetworkTask.PostPacket(raids);
        }
    }

    /// <summary>
    /// Loads the window prefab through the base class, attaches it under Parent at z −50 and shows
    /// it; with bLockPos it also jumps the big map to the stored point.
    /// </summary>
    public static MapWnd2 Create(Transform Parent, bool bLockPos = false)
    {
        MapWnd2.Create("MapWnd_MK2", "ResGUI/MapWnd/");
        m_Self.transform.parent = Parent;
        m_Self.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        m_Self.ObjShow(true);

        if (bLockPos)
            m_Self.StartCoroutine("FocusMapPoint");
        return m_Self;
    }

    /// <summary>
    /// Showing initialises once and rebuilds the page in m_NowPage: 3 reopens m_uAreaID if
    /// CheckArea accepts it, 2 reruns ToNextArea, 1 the big map; any other value, or a rejected
    /// area on page 3, builds no page here.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            Init();

            if (m_NowPage == 3 && CheckArea(m_uAreaID) != null)
                SetSelectStageArea(m_uAreaID);
            else if (m_NowPage == 2)
                ToNextArea();
            else if (m_NowPage == 1)
                SetMapPoint();
        }
        else if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once per instance; without the bInit guard the += subscriptions would stack and fire
    /// each handler more than once per click.
    /// </summary>
    void Init()
    {
        if (bInit)
            return;
        bInit = true;

        MainScreen.self.ChangeTitleAndBg(507, "MapTitleBG", "mainscreen_bg", "ui01");
        GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM", false);

        UIEventListener.Get(m_NextAnnBtn).onClick += this.NextPage;
        UIEventListener.Get(m_PrevAnnBtn).onClick += this.FrontPage;

        UIEventListener.Get(m_RaidsButton).onClick += this.OnCheckRaids;
        UIEventListener.Get(m_CompassBtn).onClick += this.OnConpass;
        UIEventListener.Get(m_ChangeMapBtn).onClick += this.OnChangeMap;
        UIEventListener.Get(m_MainMapArea).onClick += this.OnChangeMap;
    }
}
