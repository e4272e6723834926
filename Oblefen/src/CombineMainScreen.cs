/*
 * Draws the combine window's start pane: the hero art and animation for CombineWnd's
 * m_MoonRabbitID, plus nine combine type buttons. A click on a type stores its 1-based index in
 * num. ShoItemView then switches CombineWnd to ITEMVIEW, where CombineItemView.ChoiceType reads
 * num. If the group or hero data is missing, Start returns before any button is bound.
 */
using TELRELIN.GameData;
using System;
using UnityEngine;

public class CombineMainScreen : GeneralWnd<CombineMainScreen>
{
	public UISprite m_PicMoonRabbit;

	public UISpriteAnimation m_AnimMoonRabbit;

	public GameObject m_HeromMoonRabbit;

	public GameObject m_RuleBtn;

	[HideInInspector]
	public int num;

	public GameObject[] m_ItemBtns = new GameObject[9];

	private void Start()
	{
		// The hero is found through the group's uHeroXID, so a missing group also leaves heroData
		// null.
		_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID);
		_HERODATA_ heroData = heroGroupData != null ? _GAMEDATA_<uint, _HERODATA_>.GetData(heroGroupData.uHeroXID) : null;
		if (heroGroupData == null || heroData == null)
		{
			return;
		}
		// The id is stored in the object name so SetPicActive can read it back in the load
		// callback.
		this.m_PicMoonRabbit.gameObject.name = GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID.ToString();
		// Loads the first frame, named "<uSDPicID>w-00". SetPicActive runs after the load and
		// expects to receive this sprite.
		this.m_PicMoonRabbit.LoadAndSetIconEx(heroGroupData.uSDPicID.ToString() + "w-00", heroGroupData.pPicPath, "ResDATA/MERC_PIC/" + heroGroupData.pPicPath + "/", new WWWResLoader.LoadResBack(this.SetPicActive), this.m_PicMoonRabbit, true, true);
		this.m_AnimMoonRabbit.enabled = true;
		this.m_HeromMoonRabbit.SetActive(true);
		UIEventListener.Get(this.m_RuleBtn).onClick += new UIEventListener.VoidDelegate(this.OnRuleShow);
		foreach (GameObject itemBtn in this.m_ItemBtns)
		{
            UIEventListener.Get(itemBtn).onClick += new UIEventListener.VoidDelegate(this.SelectCombineType);
		}
	}

	public void ShoItemView()
	{
		GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.ITEMVIEW);
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINEITEM_VIEW);
	}

	private void OnRuleShow(GameObject Obj)
	{
		GeneralWnd<CombineWnd>.m_Self.OpenRuleWnd();
	}

	private void SelectCombineType(GameObject obj)
	{
		// The first button gives 1, the ninth gives 9. An object not in the array gives 0.
		this.num = Array.IndexOf<GameObject>(this.m_ItemBtns, obj) + 1;
		this.ShoItemView();
	}

	private void SetPicActive(object obj)
	{
		UISprite uISprite = obj as UISprite;
		UISpriteAnimation uISpriteAnimation = uISprite != null ? uISprite.gameObject.GetComponent<UISpriteAnimation>() : null;
		if (obj == null || uISprite == null)
		{
			return;
		}
		// Parses the id back out of the name set in Start.
		_HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(uISprite.gameObject.name));
		// Frames are named "<uSDPicID>w-" plus a number; the animation plays at 8 fps in a loop at
		// a fixed position.
		uISpriteAnimation.namePrefix = data.uSDPicID.ToString() + "w-";
		uISpriteAnimation.framesPerSecond = 8;
		uISpriteAnimation.transform.localPosition = new Vector3(448f, -294f, 0f);
		uISpriteAnimation.loop = true;
		NGUITools.SetActive(uISpriteAnimation.gameObject, true);
	}
}
