/*
 * Drives the main adventure screen. It holds one AdvantureObj slot per allowed adventure, built
 * once on the first show, plus buttons to send every ready slot at once, collect every finished
 * adventure, and show the rules. ObjShow is the entry point: it sets the title and music, runs
 * Init once (guarded by m_bInit), and refreshes the counter. Clicking a slot opens AdvantureSetWnd
 * aimed at that slot. Send-all builds a start packet, keeps it in m_AllGoPacket while a
 * confirmation dialog is open, and AllGo posts it if the player answers yes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;


public class AdvantureWnd : MonoBehaviour
{

    /// <summary>
    /// Keyed by slot index, from 0 up to the adventure limit minus one.
    /// </summary>
    public Dictionary<byte, AdvantureObj> AdvantureList = new Dictionary<byte, AdvantureObj>();

    public UIGrid m_AdvantureObjGrid;
    public UIGrid m_MapObjGrid;
    public UILabel m_AdvantureNum;
    public UIDraggablePanel m_AdvantureObjDraggablePanel;
    public GameObject m_SelectMapObjWnd;



    public GameObject m_CloseMapObjWnd;
    public GameObject m_AllGoBtn;
    public GameObject m_AllGetBtn;

    public GameObject m_RoleBtn;

    public AdvantureObj m_Target;
    public AlertHeroSelectWnd m_SelectHeroWnd;

    private bool m_bInit = false;
    private bool m_bShow = false;
    void Start()
    {
        UIEventListener.Get(m_CloseMapObjWnd).onClick = CloseMapObjWnd;
        UIEventListener.Get(m_AllGoBtn).onClick = IsAllGo;
        UIEventListener.Get(m_AllGetBtn).onClick = AllGet;
        UIEventListener.Get(m_RoleBtn).onClick = ShowRole;
    }

    private void CloseMapObjWnd(GameObject Obj)
    {
        m_SelectMapObjWnd.SetActive(false);
    }

    /// <summary>
    /// Holds the packet between IsAllGo and the confirmation callback; AllGo sets it back to null
    /// after posting, so a second confirm sends nothing.
    /// </summary>
    C2M_StartAdvanture m_AllGoPacket = null;
    private void IsAllGo(GameObject Obj)
    {
        m_AllGoPacket = new C2M_StartAdvanture();
        List<byte> indexs = new List<byte>();
        List<long> uniqIDs = new List<long>();
        List<int> groupIDs = new List<int>();
        int costHero = 0;
        int costMac = 0;
        foreach (AdvantureObj advanture in AdvantureList.Values)
        {
            // Skips slots that cannot act and slots that already have a running adventure (those
            // with DB data).
            if (!advanture.CanAction())
            {
                continue;
            }

            if (advanture.m_AdvantureDBData != null)
            {
                continue;
            }

            // The three lists stay parallel: entry i of each one belongs to the same slot.
            indexs.Add(advanture.m_cIndex);
            uniqIDs.Add(advanture.m_HeroDBData.lUniqID);
            groupIDs.Add(advanture.m_nGroupID);

            // Currency rows add nCostNum directly, and Money rows add the shop price of the
            // product; two currency slots costing 100 and 50 give costHero 150.
            if (advanture.m_AdvantureData.cCostType == _ADVANTRUE_.CostType.Currency)
                costHero += advanture.m_AdvantureData.nCostNum;
            else if (advanture.m_AdvantureData.cCostType == _ADVANTRUE_.CostType.Money)
                costMac += (int)GData.PlayerParams.GetSpecialProduct((uint)advanture.m_AdvantureData.nCostNum).uShopProductPrice;
        }
        // If the total cost is zero, no dialog opens and no packet is sent.
        if (costHero == 0 && costMac == 0)
            return;

        m_AllGoPacket.cIndexs = indexs.ToArray();
        m_AllGoPacket.lHeroUniqIDs = uniqIDs.ToArray();
        m_AllGoPacket.nGroupIDs = groupIDs.ToArray();

        string dymondName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1012u).pName;
        DB_ITEM_DATA haveMac = null;
        string cost = "";
        string pConfirmText = string.Empty;
        // Japan puts the unit label before the number instead of after it.
        if (costHero > 0)
        {
            cost += !GData.CheckCountry_JP() ?
                costHero + _STRINGDATA_.GetString(101) + " " : _STRINGDATA_.GetString(101) + costHero + " ";
        }
        if (costMac > 0)
        {
            cost += !GData.CheckCountry_JP() ?
                        costMac + _STRINGDATA_.GetString(102) + " " : _STRINGDATA_.GetString(102) + costMac + " ";
            // The owned count of item 1012 is looked up only when there is a Money cost; otherwise
            // haveMac stays null and the short text is used.
            haveMac = GData.PlayerParams.FindItem(1012u);
        }
        if (haveMac == null || haveMac.uNum <= 0)
            pConfirmText = string.Format(_STRINGDATA_.GetString(4325), cost);
        else
            pConfirmText = string.Format(_STRINGDATA_.GetString(4325), cost) + "\n" + string.Format(_STRINGDATA_.GetString(5499), dymondName, haveMac.uNum.ToString() + _STRINGDATA_.GetString(4905)) + "\n" + _STRINGDATA_.GetString(4930);
        // AllGo runs only when the player answers yes.
        AlertYesNo.Create(
            GData.m_MainPanel.transform,
            new Vector3(0, 0, -1300),
            pConfirmText,
            AllGo);
    }

    private void AllGet(GameObject Obj)
    {
        List<byte> indexs = new List<byte>();

        foreach (KeyValuePair<byte, DB_ADVANTURE_DATA> advantureData in GData.PlayerParams.m_AdvantureDatas)
        {
            // Finish times are stored as ticks and compared with the local clock; adventures still
            // running are skipped.
            if (advantureData.Value.lFinishTime > DateTime.Now.Ticks)
            {
                continue;
            }
            indexs.Add(advantureData.Key);
        }

        if (indexs.Count < 1)
            return;

        // A full inventory blocks collecting and shows an alert.
        if (GData.PlayerParams.IsItemFull())
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(4917), null);
            return;
        }

        NetworkTask.PostPacket(new C2M_FinishAdvanture() { cIndexs = indexs.ToArray() });
    }

    private void ShowRole(GameObject Obj)
    {
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0f, 0f, -100f), _STRINGDATA_.GetString(4301), string.Empty, _STRINGDATA_.GetString(4330));
    }

    private void Init()
    {
        if (!m_bInit)
        {
            CreateAdvantureObj();
            AdvantureObj[] ListObj = m_AdvantureObjGrid.gameObject.GetComponentsInChildren<AdvantureObj>();
            // With three slots or fewer the list does not drag.
            if (ListObj.Length <= 3)
            {
                m_AdvantureObjDraggablePanel.dragEffect = UIDraggablePanel.DragEffect.None;
            }
            // The slot grid is repositioned at the end of the frame by the coroutine, while the
            // panel reset and the map grid reposition run at once.
            StartCoroutine(slowReposition(ListObj));
            m_AdvantureObjDraggablePanel.ResetPosition();
            this.m_MapObjGrid.Reposition();
            m_bInit = true;
        }
    }

    private void CreateAdvantureObj()
    {
        // One slot is made for every index under the limit; TryGetValue leaves the DB data null
        // for empty slots.
        for (byte i = 0; i < GData.PlayerParams.GetAdvantureLimit(); i++)
        {
            DB_ADVANTURE_DATA advantureDBData = null;
            GData.PlayerParams.m_AdvantureDatas.TryGetValue(i, out advantureDBData);
            AdvantureObj obj = GData.dataLoadManager.LoadObject("AdvantureObj", "ResGUI/AdvantureWnd/").GetComponent<AdvantureObj>();
            obj.transform.parent = m_AdvantureObjGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(obj.gameObject, true);
            obj.m_AdvantureDBData = advantureDBData;
            obj.m_cIndex = i;
            // Names are padded to two digits, so index 3 is named "03".
            obj.name = i < 10 ? "0" + i : "" + i;
            obj.m_ClickMap = OpenSelectAdvantureMapWnd;
            obj.SetData();
            UIEventListener.Get(obj.m_AdvantureSetArea).onClick = obj.OpenSelectAdvantureMapWnd;
            AdvantureList.Add(i, obj);
        }
    }

    public IEnumerator slowReposition(AdvantureObj[] obj)
    {
        yield return new WaitForEndOfFrame();
        m_AdvantureObjGrid.Reposition();
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            MainScreen.self.ChangeTitleAndBg(4201, "mainscreen_title_purple", "mainscreen_bg", "ui01");
            GData.soundManager.PlayBgm("04_chara_take01", "ResDATA/BGM", false);

            // The tutorial is shown while its flag has not been set.
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.ADVANTURE_WND))
				NewHandWnd.ShowNewHand(16);

            m_SelectMapObjWnd.SetActive(false);

            Init();
            UpdateDate();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void UpdateDate()
    {
        UpdateAdvantureNum();
    }

    /// <summary>
    /// Reports whether any slot already holds the hero with this unique id.
    /// </summary>
    public bool bSelectHero(long lUniqID)
    {
        foreach (AdvantureObj advanture in AdvantureList.Values)
        {
            if (advanture.m_HeroDBData != null && advanture.m_HeroDBData.lUniqID == lUniqID)
            {
                return true;
            }
        }
        return false;
    }

    private void AllGo()
    {
        if (m_AllGoPacket != null)
        {
            NetworkTask.PostPacket(m_AllGoPacket);
            m_AllGoPacket = null;  
        }  
    }

    public void UpdateAdvantureNum()
    {
        // Shows running adventures over the limit, for example "2/5".
        m_AdvantureNum.text = GData.PlayerParams.m_AdvantureDatas.Count + "/" + GData.PlayerParams.GetAdvantureLimit();
    }

    private void OpenSelectAdvantureMapWnd(GameObject Obj)
    {
        MainScreen.self.m_BackKeys.m_BackBtn.gameObject.SetActive(false);
        // The hidden back button and m_Target are set before the window is built; m_Self.m_Target
        // is assigned before Init because Init reads it.
        m_Target = Obj.GetComponent<AdvantureObj>();
        GeneralWnd<AdvantureSetWnd>.Create("AdvantureSetWnd", "ResGUI/AdvantureWnd/");
        GeneralWnd<AdvantureSetWnd>.m_Self.transform.parent = transform;
        GeneralWnd<AdvantureSetWnd>.m_Self.transform.position = transform.position + new Vector3(0, 0, -500f);
        NGUITools.SetActive(GeneralWnd<AdvantureSetWnd>.m_Self.gameObject, true);

        GeneralWnd<AdvantureSetWnd>.m_Self.m_Target = Obj.GetComponent<AdvantureObj>();
        GeneralWnd<AdvantureSetWnd>.m_Self.Init();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ADVENTURE_WND, BackKeys.BackBtnType.ADVENTURE_SET_WND);
    }
}
