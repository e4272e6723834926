/*
 * Shows an item's icon and text and lists the maps it drops on, each as a clickable map card. A
 * caller creates the window with Create, clears it with Init, then fills it with SetData, which
 * copies the item fields and builds the cards. setMapData skips maps with missing map or area
 * data, a zero rate, a closed temporary area, or a LuckyTower area. Clicking a card runs
 * OnSendRaids, which works out a run count from item 252 stock and stamina and stores the map and
 * count in fields. The confirmation dialog's buttons then post a raid request through SendRaidsOne
 * or SendRaidsTen.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

/// <summary>
/// Lists the maps where an item drops. Tapping a map offers quick repeat runs that spend item 252
/// and stamina.
/// </summary>
public class ItemDropWnd : GeneralWnd<ItemDropWnd>
{
    public UISprite m_Icon;
    public UILabel m_WndTitle;
    public UILabel m_ItemName;
    public UILabel m_Comment;
    public UILabel m_ItemTag;
    public UILabel m_MapTag;
    public UILabel m_NoDropHint;
    public UIGrid m_MapGrid;
    public GameObject m_BackgroundClick;
    public _ITEMDATA_ m_ItemData;

    /// <summary>
    /// Set by OnSendRaids before its dialog opens, so the send callbacks know which map was chosen.
    /// It stays 0 until a card is clicked.
    /// </summary>
    private uint m_RaidsMapID;
    /// <summary>
    /// Replaced by OnSendRaids with the computed count before SendRaidsTen can run, so the 10 here
    /// is only a starting value.
    /// </summary>
    private uint m_RaidsCount = 10;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
    }

    /// <summary>
    /// Create only places and activates the window. Init and then SetData must follow, as
    /// ItemDataWnd.ClickItemDropObj does, or the labels and grid stay as loaded.
    /// </summary>
    public static ItemDropWnd Create(Transform Parent, Vector3 Pos)
    {
        ItemDropWnd script = GeneralWnd<ItemDropWnd>.Create("ItemDropWnd", "ResGUI/ItemWnd/");
        script.transform.parent = Parent;
        script.transform.localPosition = Pos;
        NGUITools.SetActive(script.gameObject, true);

        return script;
    }

    /// <summary>
    /// Resets the window to empty, with the no-drop hint shown until SetData adds a map.
    /// </summary>
    public void Init()
    {
        m_Icon.gameObject.SetActive(false);
        m_ItemName.text = string.Empty;
        m_Comment.text = string.Empty;

        m_ItemTag.text = _STRINGDATA_.GetString(8501);
        m_MapTag.text = _STRINGDATA_.GetString(8502);
        m_WndTitle.text = _STRINGDATA_.GetString(8503);

        m_NoDropHint.text = _STRINGDATA_.GetString(8504);
        m_NoDropHint.gameObject.SetActive(true);
    }

    public void SetData(_ITEMDATA_ ItemData)
    {
        // A null item leaves the window as Init left it, with empty text and the no-drop hint
        // showing.
        if (null == ItemData)
        {
            return;
        }

        m_ItemData = ItemData;

        setItemData();
        setMapData();
    }

    private void setItemData()
    {
        m_Icon.gameObject.SetActive(true);

        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;
    }

    private void setMapData()
    {
        // Map IDs are handled in the order cDropMap holds them.
        uint[] dropMapIDs = m_ItemData.cDropMap.ToArray();

        // Cards are named 1, 2, 3 and so on, in the order they are added.
        int nameIndex = 1;
        bool dropStatus = true;
        foreach (var mapID in dropMapIDs)
        {
            _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapID);
            // The area ID is the map ID divided by 100. For example, 10203 gives 102.
            _AREADATA_ areadata = _GAMEDATA_<uint, _AREADATA_>.GetData(mapID / 100);
            if (null == areadata || null == mapData)
            {
                continue;
            }
            
            // Maps with a rate of 0 are not listed.
            if (GData.PlayerParams.GetMapRate(mapID) == 0)
            {
                continue;
            }

            // 临时地图
            if (areadata.type == _AREADATA_.Type.Temporary)
            {
                // A temporary area is listed if either source below reports an active window for
                // it. An entry is active when its start is 0 or before the server time and its end
                // is 0 or at or after it. For example, start 0 and end 0 means always open.
                bool bMapOpen = false;

                // 查询是否有新开地图
                foreach (var _area in GData.PlayerParams.m_SpecialMapData)
                {
                    if (_area.uMapID == areadata.id)
                    {
                        if (_area.lStartTime == 0 || _area.lStartTime < GData.PlayerParams.GetServerTimeTicks())
                        {
                            if (_area.lEndTime == 0 || _area.lEndTime >= GData.PlayerParams.GetServerTimeTicks())
                            {
                                bMapOpen = true;
                                break;
                            }
                        }
                    }
                }

                // 查询是否逻辑服服务器允许展现该地图
                foreach (var _area in MainScreen.self.m_ServerSet)
                {
                    if (_area.uArea == areadata.id)
                    {
                        if (_area.lST == 0 || _area.lST < GData.PlayerParams.GetServerTimeTicks())
                        {
                            if (_area.lED == 0 || _area.lED >= GData.PlayerParams.GetServerTimeTicks())
                            {
                                bMapOpen = true;
                                break;
                            }
                        }
                    }
                }

                if (!bMapOpen)
                {
                    continue;
                }
            }

            // 锁妖塔不显示
            if (areadata.type == _AREADATA_.Type.LuckyTower)
            {
                continue;
            }

            // Each card is parented under the grid and reset to zero position and rotation so the
            // grid controls its placement.
            MapObj obj = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
            obj.transform.parent = m_MapGrid.transform;
            obj.gameObject.name = nameIndex.ToString();
            nameIndex++;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.eulerAngles = Vector3.zero;
            // Cards are scaled to 70% to fit the grid.
            obj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            NGUITools.SetActive(obj.gameObject, true);
            obj.SetMap(mapID);
            obj.m_MapStatus.gameObject.SetActive(false);
            if (GData.PlayerParams.GetMapRate(mapID) > 0)
            {
                obj.m_BG.color = new Color(0f, 1f, 0.5f);
            }
            else
            {
                obj.m_BG.color = new Color(0f, 0.25f, 0.125f);
            }
            
            // The card is switched out of melting-pot mode, and its click is routed to
            // OnSendRaids.
            obj.bUseMeltingPot = false;
            obj.m_OnClickMapObj = OnSendRaids;
            // Once any map is listed, the no-drop hint is hidden.
            dropStatus = false;
        }

        m_NoDropHint.gameObject.SetActive(dropStatus);

        // Reposition runs after all cards are parented so the grid lays them out together.
        m_MapGrid.Reposition();
    }

    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    private void OnSendRaids(MapObj Obj)
    {
        // Item 252's name is used in the messages below, both when tickets run out and in the run
        // dialog.
        string itemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(252).pName;
        DB_ITEM_DATA item = GData.PlayerParams.FindItem(252);
        // No item 252 in stock, or a stack of zero, shows a note naming the item and stops before
        // any map is stored.
        if (item == null || item.uNum == 0)
        {
            MainScreen.SendNote(5040u, new object[] { itemName });
            return;
        }

        // Runs are capped at 10 and by tickets, then further by stamina below.
        uint count = item.uNum > 10 ? 10 : item.uNum;

        m_RaidsMapID = Obj.m_uMapID;
        // The area ID comes from the map ID divided by 100, as in setMapData.
        uint _uAreaID = m_RaidsMapID / 100;
        _MAPDATA_ _mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_RaidsMapID);

        if (null == _mapData)
        {
            return;
        }

        // 区域系数
        ServerSet srv = MainScreen.self.m_ServerSet.ToList().Find(
            (ServerSet data) =>
            {
                return (data.uArea == _uAreaID)
                    && (data.lST == 0 || data.lST < GData.PlayerParams.GetServerTimeTicks())
                    && (data.lED == 0 || data.lED >= GData.PlayerParams.GetServerTimeTicks())
                    && (data.uType == (uint)A2M_ImportantInfo.ACTIVITY_INFO_TYPE.AIT_AP);
            });

        int _costAp = 0;
        if (null != srv)
        {
            _costAp = (int)(_mapData.nCostAP * srv.dValue);
        }
        else
        {
            _costAp = _mapData.nCostAP;
        }

        int ap = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());

        // If even one run costs more than current stamina, an alert offers stamina recovery
        // through RecoverAp instead of the run dialog.
        if (_costAp > ap)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(5001u), RecoverAp, false);
            return;
        }

        // With fewer stamina-affordable runs than tickets, the count is limited by stamina. For
        // example, 30 AP at cost 10 gives 3.
        if (_costAp > 0 && item.uNum > TELRELIN.Utility.ToUInt(ap / _costAp))
        {
            // A cost of 0 skips this step, so the count stays at the ticket limit of at most 10.
            count = TELRELIN.Utility.ToUInt(ap / _costAp) > 10u ? 10u : TELRELIN.Utility.ToUInt(ap / _costAp);
        }
        m_RaidsCount = count;

        // The multi-run option is offered only when more than one run is possible.
        if (count != 1)
        {
            // One button posts a single run, and the other posts m_RaidsCount runs. The button
            // labels show 1 and the count.
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(5041), itemName, item.uNum), SendRaidsOne, SendRaidsTen, string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5039u), 1), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5039u), count), false, false, true);
        }
        else
        {
            // With exactly one run possible, only the single-run button has a callback.
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(5041), itemName, item.uNum), SendRaidsOne, null, string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5039u), 1), string.Empty, false, false, true);
        }
    }

    void SendRaidsOne()
    {
        // Gated by CanClickBtn before any request is posted.
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }

        // 0 means no map has been chosen yet.
        if (0 == m_RaidsMapID)
        {
            return;
        }

        C2M_Raids raidsPro = new C2M_Raids();
        raidsPro.mapID = m_RaidsMapID;
        // The single-run path always asks for one run, whatever m_RaidsCount holds.
        raidsPro.count = 1;
        NetworkTask.PostPacket(raidsPro);
    }

    void SendRaidsTen()
    {
        if (!GData.PlayerParams.CanClickBtn(1))
        {
            return;
        }

        if (0 == m_RaidsMapID)
        {
            return;
        }

        C2M_Raids raidsPro = new C2M_Raids();
        raidsPro.mapID = m_RaidsMapID;
        // Sends the count stored by the last OnSendRaids call, at most 10.
        raidsPro.count = (int)m_RaidsCount;
        NetworkTask.PostPacket(raidsPro);
    }

    private void RecoverAp()
    {
        // Opens stamina recovery on this window's parent and registers it for the back key.
        MainScreen.self.OpenRecoverApWnd(this.transform.parent.gameObject, new Vector3(0f, 0f, -1500f));
        // The tween is played on the window that MainScreen holds after OpenRecoverApWnd, so that
        // call must come first.
        MainScreen.self.m_RecoverApWnd.m_Tween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.RECOVER_AP_WND);
    }
}
