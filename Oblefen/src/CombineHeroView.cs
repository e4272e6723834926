/*
 * Lists heroes for the combine screen as a scrolling grid of reusable tiles, filtered by group
 * through a sort popup. GetHeroData picks the heroes, either one group, all of them, or only the
 * recipe's required hero when CombineWnd marks the item as limited. It then builds tiles and
 * writes a "logged/total" count. Tiles are built once per list, but their data is filled lazily:
 * every LateUpdate while the panel reports visibility, UpdateHeroWidges enables tiles whose center
 * lies inside the clip area and loads data only on the transition into view. Clicking a logged
 * hero opens a detail window.
 */
using UnityEngine;
using TELRELIN.GameData;
using System.Collections.Generic;
using System.Linq;

public class CombineHeroView : GeneralWnd<CombineHeroView>
{
    public GameObject m_HeroListArea;

    /// <summary>
    /// Values other than ALL are compared against each hero's cGroup byte, so they must keep
    /// matching the group numbers in the hero data.
    /// </summary>
    public enum SortType : byte
    {
        ALL = 0,
        TC = 1,
        GD = 2,
        PL = 3,
        MONSTER = 4,
        OTHER = 5,
    }

    /// <summary>
    /// Index of the chosen filter button. It serves as the SortType value and as the index into
    /// m_HeroChoiceType.
    /// </summary>
    private int m_nTypeBtnIndex = 0;
   
    public SortType m_SelectType;
    
    private List<CombineHeroObj> m_HeroViewList = new List<CombineHeroObj>();

    public UIDraggablePanel m_HeroReset;

    public UILabel m_HeroCountLabel;//所有傭兵数量的注释
    public UILabel m_HeroType;
    public UILabel m_NowType;
    public CombineHeroObj m_Target;

    public GameObject[] HeroTypeBtns = new GameObject[6];//机体排序按钮
    public GameObject m_HeroSortBtn;//机体排序按钮
    public GameObject m_SortConditionWnd;
    public GameObject m_BlackBtn;

    /// <summary>
    /// String ids for the filter labels, indexed by m_nTypeBtnIndex. They must match HeroTypeBtns
    /// in length and order.
    /// </summary>
    private uint[] m_HeroChoiceType = new uint[] { 5808, 5810, 5811, 5809, 5812, 5813 };



    void Start()
    {
        m_SelectType = (SortType)m_nTypeBtnIndex;
        m_SortConditionWnd.SetActive(false);
        UIEventListener.Get(m_HeroSortBtn).onClick += OnShowObj;
        UIEventListener.Get(m_BlackBtn).onClick = CloseSortConditionWnd;
        foreach (var itemBtn in HeroTypeBtns)
        {
            UIEventListener.Get(itemBtn).onClick += SelectHeroType;
        }
    }

    private void OnShowObj(GameObject obj)
    {
        m_SortConditionWnd.SetActive(true);
    }

    void SelectHeroType(GameObject obj)
    {
        // Only buttons from HeroTypeBtns have this handler, so the index found is always within
        // the array.
        m_nTypeBtnIndex = System.Array.IndexOf(HeroTypeBtns, obj);
        m_SortConditionWnd.SetActive(false);
        GetHeroData();
    }

    void ClickAnotherType()
    {
        m_SortConditionWnd.SetActive(false);
        m_SelectType = (SortType)m_nTypeBtnIndex;
    }

    void CloseSortConditionWnd(GameObject obj)
    {
        m_SortConditionWnd.SetActive(false);
    }

    public void GetHeroData()
    {
        m_SelectType = (SortType)m_nTypeBtnIndex;
        m_HeroType.text = _STRINGDATA_.GetString(m_HeroChoiceType[m_nTypeBtnIndex]);
        m_NowType.text = _STRINGDATA_.GetString(m_HeroChoiceType[m_nTypeBtnIndex]);
        // count tallies the heroes the player has logged, and ownCount tallies all listed heroes.
        // For example, 3 logged out of 10 listed gives "3/10".
        int count = 0;
        int ownCount = 0;
        List<_HEROGROUPDATA_> tarHero = new List<_HEROGROUPDATA_>();
        // A limited recipe lists only the one hero named by its uLimitCharID and ignores the group
        // filter.
        if (!GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            foreach (var item in _HEROGROUPDATA_.GetDataList())
            {
                if (m_SelectType != SortType.ALL)
                {
                    if (item.cGroup == (byte)m_SelectType)
                    {
                        tarHero.Add(item);
                        ownCount++;
                        if (GData.PlayerParams.IsLogHeroPicID(item.id))
                        {
                            count++;
                        }
                    }
                }
                else
                {
                    tarHero.Add(item);
                    ownCount++;
                    if (GData.PlayerParams.IsLogHeroPicID(item.id))
                    {
                        count++;
                    }
                }
            }
        }
        else
        {
            _COMBINEDATA_ CombineData = _COMBINEDATA_.GetData(GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID);
            _HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData(CombineData.uLimitCharID);
            tarHero.Add(heroGroupData);
            ownCount++;
            if (GData.PlayerParams.IsLogHeroPicID(heroGroupData.id))
            {
                count++;
            }
        }

        // With nothing to show, the old tiles and count label are left as they were.
        if (tarHero == null || tarHero.Count == 0)
        {
            return;
        }

        OnShowChooseHero(tarHero);
        m_HeroCountLabel.text = string.Format(_STRINGDATA_.GetString(5807), count + "/" + ownCount);
    }

    //把英雄娘列出来（分页）
    private void OnShowChooseHero(List<_HEROGROUPDATA_> tarHeros)
    {
        if (m_HeroViewList.Count() != 0)
        {
            foreach (var item in m_HeroViewList)
            {
                Object.DestroyObject(item.gameObject);
            }
            m_HeroViewList.Clear();
        }
        // Twelve real tiles. Each slot holds heroes slot, slot+12, slot+24, and so on, one per
        // round, as clones on one GameObject. Example: hero 13 has slot=1, column 1 gives x=0,
        // and row 13/4=3 gives y=-900.
        for (int slot = 0; slot < 12; slot++)
        {
            CombineHeroObj target = null;

            for (int round = 0; round * 12 + slot < tarHeros.Count; round++)
            {
                // Columns 0 to 3 give x of -170, 0, 170 and 340. Every 4 list entries move one row
                // of 300 units down.
                Vector3 Pos = new Vector3(-170f + 170f * (slot % 4), 0f - 300f * ((round * 12 + slot) / 4), -5f);

                if (target == null)
                {
                    CombineHeroObj newHeroObj =
                        CombineHeroObj.Create(m_HeroListArea.transform, Pos, tarHeros[round * 12 + slot], ClickHero);
                    m_HeroViewList.Add(newHeroObj);
                    target = newHeroObj;
                }
                else
                {
                    target = CombineHeroObj.Clone(target, Pos, tarHeros[round * 12 + slot], ClickHero);
                    m_HeroViewList.Add(target);
                }
                // Each tile starts disabled, so the first visibility pass treats it as newly shown
                // and calls UpdateData.
                target.enabled = false;
            }
        }

        UpdateHeroWidges();
    }

    //创建的对象根据位置赋予数据（只在对象位置发生活动之后实施）
    private void UpdateHeroWidges()
    {
        // clipRange holds the panel's center in x and y and its size in z and w. For example, (0,
        // 0, 600, 800) with the list area at y 0 gives borders of -300 and 300 across and -475 and
        // 475 vertically, including the 75-unit margin.
        var LeftBorder = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2f;
        var RightBorder = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2f;
        var TopBorder = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w / 2f - m_HeroListArea.transform.localPosition.y - 75f;
        var BottomBorder = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w / 2f - m_HeroListArea.transform.localPosition.y + 75f;
      
        //根据中心的位置信息判断是否显示
        foreach (var item in m_HeroViewList)
        {
            bool lastState = item.enabled;
            item.enabled = (item.m_Center.x >= LeftBorder && item.m_Center.x <= RightBorder &&
                item.m_Center.y >= TopBorder && item.m_Center.y <= BottomBorder);
            // Data is loaded only when a tile turns from hidden to visible, so scrolling does not
            // reload tiles that stay in view.
            if (lastState == false && item.enabled)
            {
                item.UpdateData();
            }
            if (item.enabled)
            {
                // Moves the shared GameObject to the center of this enabled component, so the one
                // set of widgets shows at its hero's place.
                item.transform.localPosition = item.m_Center;
            }
        }
        m_HeroReset.panel.Refresh();
    }

    private void ClickHero(CombineHeroObj obj)
    {
        m_Target = obj;
        // The clicked hero is recorded even when it is not logged. Only logged heroes open the
        // detail window below.
        CombineWnd.m_Self.m_ChoiceHeroID = m_Target.m_HeroDBData.id;
        if (GData.PlayerParams.IsLogHeroPicID(m_Target.m_HeroDBData.id))
        {
            if (CombineHeroData.m_Self == null)
            {
                CombineHeroData.DestroyWnd();
            }

            CombineHeroData data = CombineHeroData.Create("CombineHeroData", "ResGUI/CombineWnd/", false);
            data.transform.parent = this.transform;
            data.transform.localPosition = new Vector3(0, 0, -50);

            NGUITools.SetActive(data.gameObject, true);
            data.SetData(m_Target.m_HeroDBData);

            // Registers the detail window with the back-key stack so the back action can close it.
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEHEROVIEW,
                BackKeys.BackBtnType.NULL);
        }
    }

    void LateUpdate()
    {
        // The tile visibility pass reruns each frame while this flag is set, keeping tile data in
        // step with scrolling.
        if (m_HeroReset.panel.CheckVisibility)
        {
            UpdateHeroWidges();
        }
    }
}
