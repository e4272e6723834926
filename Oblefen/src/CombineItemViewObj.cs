/*
 * Draws one cell of the combine item grid. Create loads a prefab, names the object after the
 * combined item's id and records its position in m_Center. Clone adds another CombineItemViewObj
 * component to the same object as src, reusing its sprites and label but with its own data and
 * center. CombineItemView enables a cell and calls UpdateData when the cell enters the visible
 * clip area. UpdateData binds the click and fills in the icon and rank.
 */
using TELRELIN.GameData;
using UnityEngine;

public class CombineItemViewObj : MonoBehaviour
{
	public UISprite m_Bg;

	public UISprite m_Icon;

	public UISprite m_Star;

	public _COMBINEDATA_ m_ItemDBData;

	public UILabel m_ItemRank;

	/// <summary>
	/// Grid position. CombineItemView checks it against the clip range and moves the object here
	/// when the cell is enabled.
	/// </summary>
	public Vector3 m_Center;

	public CombineItemViewObj.ClickItem m_ClickItem;

	public static CombineItemViewObj Create(Transform parentTrans, Vector3 localPos, _COMBINEDATA_ itemDBData, CombineItemViewObj.ClickItem clickItem)
	{
		CombineItemViewObj componentInstance = GData.dataLoadManager.LoadObject("CombineItemViewObj", "ResGUI/CombineWnd/").GetComponent<CombineItemViewObj>();
		componentInstance.transform.parent = parentTrans;
		componentInstance.transform.localPosition = localPos;
		componentInstance.m_ItemDBData = itemDBData;
		componentInstance.m_ClickItem = clickItem;
		componentInstance.name = itemDBData.uCombineItemID.ToString();
		NGUITools.SetActive(componentInstance.gameObject, true);
		componentInstance.m_Center = localPos;
		return componentInstance;
	}

	public static CombineItemViewObj Clone(CombineItemViewObj src, Vector3 localPos, _COMBINEDATA_ itemDBData, CombineItemViewObj.ClickItem clickItem)
	{
		// The new component sits on src's object and shares its widgets, so the last component to
		// run UpdateData decides what the cell shows.
		CombineItemViewObj combineItemViewObj = src.gameObject.AddComponent<CombineItemViewObj>();
		combineItemViewObj.m_Bg = src.m_Bg;
		combineItemViewObj.m_Icon = src.m_Icon;
		combineItemViewObj.m_Star = src.m_Star;
		combineItemViewObj.m_ItemRank = src.m_ItemRank;
		combineItemViewObj.m_Center = localPos;
		combineItemViewObj.m_ItemDBData = itemDBData;
		combineItemViewObj.m_ClickItem = clickItem;
		return combineItemViewObj;
	}

	private void ClickItemObj(GameObject obj)
	{
		if (this.m_ClickItem != null)
		{
			this.m_ClickItem(this);
		}
	}

	public void UpdateData()
	{
		if (this.m_Bg != null)
		{
            // Assigning with = replaces any earlier handler, so a click reaches only the component
            // that most recently ran UpdateData.
            UIEventListener.Get(this.m_Bg.gameObject).onClick = this.ClickItemObj;
		}
		// Looks up the item by the combined item's id to get its icon path and rank.
		_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_ItemDBData.uCombineItemID);
		this.m_Icon.LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath);
		this.m_ItemRank.text = data.cRank.ToString();
	}

	public delegate void ClickItem(CombineItemViewObj CombineItemViewObj);
}
