//====================================================================================================================================
// The CombineItemView defines the UI and behaviors of the "choose item to combine" pane in the Item Compound screen.
//====================================================================================================================================

using TELRELIN.GameData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Defines the UI and behaviors of the Combine Item screen seen when the player opens a Compound item.
/// </summary>
public class CombineItemView : GeneralWnd<CombineItemView>
{
    // Inspector Attributes
    public GameObject m_ItemListArea;
    public UIDraggablePanel m_ItemReset;    // This exists so we can move it back to its original position after POPing out of a UIPanel.
    public CombineItemViewObj m_Target;
    public GameObject m_CombineItemData;
    public GameObject m_CombineBtnList;
    public GameObject m_BlackBtn;
    public GameObject m_TipBtn;
    public UILabel m_TipLabel;
    public GameObject m_RuleBtn;

    // Instance Attributes
    private List<CombineItemViewObj> m_ItemViewList = new List<CombineItemViewObj>();
    private _ITEMDATA_ m_itemdata = null;

    public SelectType m_SelectType;       // Set by ChoiceType(), selects which combine type is listed.

    private UInt32[] m_TypeLabelStringIDs = { 8603, 8642, 8643, 8644, 8606, 8608, 8605, 8607, 8611 }; // String IDs of the combine type labels.

    public GameObject[] m_ItemBtn = new GameObject[(int)SelectType.SelectANOTHER]; // target types in buttons below.

    #region INITIALIZATION

    void Start()
    {
        this.m_CombineBtnList.SetActive(false);

        // Button bindings
        UIEventListener.Get(this.m_RuleBtn).onClick += OnRuleShow;

        foreach (var _obj in this.m_ItemBtn)
        {
            UIEventListener.Get(_obj).onClick += SelectCombineType;
        }

        UIEventListener.Get(this.m_TipBtn.gameObject).onClick += ChoiceItemType;
        UIEventListener.Get(this.m_BlackBtn.gameObject).onClick += CloseChoiceType;
    }

    #endregion
    #region EVENT HANDLERS

    /// <summary>
    /// Shows the rule dialog.
    /// </summary>
    /// <param name="obj">The view, specifically the help button.</param>
    private void OnRuleShow(GameObject obj)
    {
        GeneralWnd<CombineWnd>.m_Self.OpenRuleWnd();
    }

    /// <summary>
    /// Sets a target item Type list on the right Item pane. Normally called by ChoiceType(), but can be called manually anytime
    ///     to set the displayed items.
    /// </summary>
    public void CheckType()
    {
        List<_COMBINEDATA_> list = new List<_COMBINEDATA_>();
        List<_COMBINEDATA_> _CombineItemList = _GAMEDATA_<UInt32, _COMBINEDATA_>.GetDataList();

        foreach (_COMBINEDATA_ _Combinedata in _CombineItemList)
        {
            if (_Combinedata.cType == (Byte)m_SelectType)
            {
                list.Add(_Combinedata);
            }
        }

        OnShowChooseItem(list);
    }

    /// <summary>
    /// Uses the supplied option list to create and show the right-side CombineItemViewObj list.
    /// </summary>
    /// <param name="tarItems">List of _COMBINEDATA_ options to show in the Combine Item selection pane.</param>
    private void OnShowChooseItem(List<_COMBINEDATA_> tarItems)
    {
        if (m_ItemViewList.Count() != 0)
        {
            // Resets the clip window and panel offset to the top of the list so a new list always
            // starts scrolled to the first row.
            this.m_ItemReset.panel.clipRange = new Vector4(0, 20, m_ItemReset.panel.clipRange.z, m_ItemReset.panel.clipRange.w);
            this.m_ItemReset.gameObject.transform.localPosition = new Vector3(-28, -50, -10);
            // A SpringPanel left from an earlier drag would keep animating the panel away from the
            // reset position, so it is removed.
            SpringPanel _SpringPanel = this.m_ItemReset.gameObject.GetComponent<SpringPanel>();
            if (_SpringPanel != null)
            {
                UnityEngine.Object.Destroy(_SpringPanel);
            }

            foreach (CombineItemViewObj itemViewObj in m_ItemViewList)
            {
                UnityEngine.Object.DestroyObject(itemViewObj.gameObject);
            }
        }

        m_ItemViewList.Clear();
        // Items are laid out in 20 passes: pass i takes indexes i, i+20, i+40 and so on. The first
        // one in each pass is loaded as a prefab; the rest add a component to that same object.
        for (Int32 i = 0; i < 20; ++i)
        {
            CombineItemViewObj _Parent = null;
            for (int j = 0; (j * 20 + i) < tarItems.Count; ++j)
            {
                Int32 _Index = j * 20 + i;
                // Four columns 160 apart starting at x = -160, and rows 150 apart going down. For
                // example, index 5 sits in column 1 of row 1, at (0, -150).
                Vector3 _Pos = new Vector3(-160 + 160 * (i % 4), 0 - 150 * (_Index / 4), -5);
                if (_Parent == null)
                {
                    CombineItemViewObj _pItemObj = CombineItemViewObj.Create(m_ItemListArea.transform,
                                                _Pos, tarItems[_Index], new CombineItemViewObj.ClickItem(ClickItem));
                    m_ItemViewList.Add(_pItemObj);
                    _Parent = _pItemObj;
                }
                else
                {
                    // Clone adds another CombineItemViewObj to the previous object, so the items
                    // in one pass share a single GameObject and its sprites.
                    _Parent = CombineItemViewObj.Clone(_Parent, _Pos,
                        tarItems[_Index],
                        new CombineItemViewObj.ClickItem(ClickItem));
                    m_ItemViewList.Add(_Parent);
                }

                // Items start disabled so UpdateItemWidges treats each visible one as newly
                // enabled and loads its icon and rank.
                _Parent.enabled = false;
            }
        }

        UpdateItemWidges();
    }

    /// <summary>
    /// Click handler executed on mouse click on an item.
    /// </summary>
    /// <param name="obj"></param>
    private void ClickItem(CombineItemViewObj obj)
    {
        m_Target = obj;
        GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID = m_Target.m_ItemDBData.id;

        // If there is no live CombineItemData instance, any leftover one is cleared before a fresh
        // window is created.
        if (GeneralWnd<CombineItemData>.m_Self == null)
        {
            GeneralWnd<CombineItemData>.DestroyWnd();
        }
        var wnd = GeneralWnd<CombineItemData>.Create("CombineItemData", "ResGUI/CombineWnd/");
        wnd.transform.parent = base.transform;
        wnd.transform.localPosition = new Vector3(0, 0, -50);

        NGUITools.SetActive(wnd.gameObject, true);
        // The three equipment types use the equipment detail layout; every other type uses the
        // plain item layout.
        if (m_Target.m_ItemDBData.cType != (Byte)CombineItemView.SelectType.SelectR_EQUIPMENT &&
            m_Target.m_ItemDBData.cType != (Byte)CombineItemView.SelectType.SelectG_EQUIPMENT &&
            m_Target.m_ItemDBData.cType != (Byte)CombineItemView.SelectType.SelectB_EQUIPMENT)
        {
            wnd.SetData(m_Target.m_ItemDBData);
        }
        else
        {
            wnd.SetEquipData(m_Target.m_ItemDBData);
        }

        // Update the back manager
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEITEM_VIEW,
                                          BackKeys.BackBtnType.COMBINEHEROVIEW);
    }

    /// <summary>
    /// Make sure all items are clipped to the UIDraggablePanel's stuff.
    /// </summary>
    private void UpdateItemWidges()
    {
        // Item list clip checking.
        float minX = m_ItemReset.panel.clipRange.x - m_ItemReset.panel.clipRange.z / 2;
        float maxX = m_ItemReset.panel.clipRange.x + m_ItemReset.panel.clipRange.z / 2;
        float minY = m_ItemReset.panel.clipRange.y - m_ItemReset.panel.clipRange.w / 2 - m_ItemListArea.transform.localPosition.y - 75;
        float maxY = m_ItemReset.panel.clipRange.y + m_ItemReset.panel.clipRange.w / 2 - m_ItemListArea.transform.localPosition.y + 75;
        foreach (var itemViewObj in m_ItemViewList)
        {
            bool _bOldEnable = itemViewObj.enabled;
            // Only items inside the window stay enabled. A shared GameObject is moved to the
            // center of whichever of its enabled components is handled last.
            itemViewObj.enabled = itemViewObj.m_Center.x >= minX && itemViewObj.m_Center.x <= maxX && itemViewObj.m_Center.y >= minY && itemViewObj.m_Center.y <= maxY;
            if (!_bOldEnable && itemViewObj.enabled)
            {
                itemViewObj.UpdateData();
            }

            if (itemViewObj.enabled)
            {
                itemViewObj.transform.localPosition = itemViewObj.m_Center;
            }
        }

        m_ItemReset.panel.Refresh();
    }

    /// <summary>
    /// Shows the Type selection buttons for choosing which item you want to see.
    /// </summary>
    /// <param name="obj"></param>
    private void ChoiceItemType(GameObject obj)
    {
        m_CombineBtnList.SetActive(true);
    }

    /// <summary>
    /// Hides the Type selection buttons.
    /// </summary>
    /// <param name="obj"></param>
    private void CloseChoiceType(GameObject obj)
    {
        m_CombineBtnList.SetActive(false);
    }

    /// <summary>
    /// Takes the combine item type chosen on the main screen, sets the label and refreshes the item list.
    /// </summary>
    public void ChoiceType()
    {
        // num is 1-based, matching SelectType values 1 to 9; m_TypeLabelStringIDs is 0-based,
        // hence the minus one. A num of 0 or above 9 would index outside m_TypeLabelStringIDs.
        m_SelectType = (SelectType)(Byte)GeneralWnd<CombineMainScreen>.m_Self.num;
        m_TipLabel.text = _STRINGDATA_.GetString(m_TypeLabelStringIDs[GeneralWnd<CombineMainScreen>.m_Self.num - 1]);
        CheckType();
    }

    #endregion
    #region PER-FRAME UPDATE METHODS/EVENTS

    void LateUpdate()
    {
        // The visible set is rebuilt only on frames where the panel reports a visibility check,
        // such as during scrolling.
        if (m_ItemReset.panel.CheckVisibility)
        {
            UpdateItemWidges();
        }
    }

    #endregion
    #region OTHER METHODS

    /// <summary>
    /// Click handler for the Type selection buttons; stores the clicked type as the chosen one.
    /// </summary>
    /// <param name="obj"></param>
    private void SelectCombineType(GameObject obj)
    {
        // The button's position in m_ItemBtn plus one becomes the type number. A button not in the
        // array gives 0.
        GeneralWnd<CombineMainScreen>.m_Self.num = System.Array.IndexOf(m_ItemBtn, obj) + 1;
        ClickAnotherType();
    }

    /// <summary>
    /// Called every time a different item TYPE is clicked in the Type selection buttons. Hides the buttons;
    ///     ChoiceType() does the most important things.
    /// </summary>
    private void ClickAnotherType()
    {
        this.m_CombineBtnList.SetActive(false);
        ChoiceType();
    }
    #endregion
    #region ATTRIBUTES
    /// <summary>
    /// Values must match the cType byte stored in the combine data, and the order must match
    /// m_TypeLabelStringIDs and the button arrays.
    /// </summary>
    public enum SelectType : byte
    {
        SelectCONSUME_ITEM = 1, // consume items composition type
        SelectR_EQUIPMENT = 2, // equipment R composition type
        SelectG_EQUIPMENT = 3, // G equipment composition type
        SelectB_EQUIPMENT = 4, // B equipment composition type
        SelectTREASURE_BOX = 5, // the different treasures of composition type
        SelectITEM = 6, // items compound type
        SelectUPGRADE_ITEM = 7, // equipment upgrade materials composition type
        SelectSPECIAL_ITEM = 8, // special items composition type
        SelectANOTHER = 9, // other types of composition
        NULL = 10,
    }
    #endregion
}
