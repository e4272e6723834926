/*
 * Holds the combine feature's panes and the choices they share: the chosen item, the hero and the
 * hero-required flag. ChangeCombinType activates one pane object and prepares its contents.
 * CHOICEHERO and AFTERCHOICE both show the AfterChoice pane, in different modes. CombineYes sends
 * the combine request once the needed choices are set.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

public class CombineWnd : GeneralWnd<CombineWnd>
{
	public GameObject m_CombineItemView;

	public GameObject m_CombineMainScreen;

	public GameObject m_CombineAfterChoice;

	public GameObject m_CombineHeroView;

	private CombineWnd.CombineType m_CombineType;

	[HideInInspector]
	public uint m_ChoiceHeroID;

	/// <summary>
	/// Set by CombineItemView when an item cell is clicked.
	/// </summary>
	[HideInInspector]
	public uint m_ChoiceItemID;

	/// <summary>
	/// When true, CombineYes also requires a chosen hero.
	/// </summary>
	[HideInInspector]
	public bool m_LimitItem;

	[HideInInspector]
	public bool m_CanDoOne = true;

	[HideInInspector]
	public bool m_CanDoTen = true;

	/// <summary>
	/// Read by CombineMainScreen to pick the hero art it shows.
	/// </summary>
	[HideInInspector]
	public uint m_MoonRabbitID = 11077u;

	private void Start()
	{
		// Each pane carries its window, which the panes' code reaches as that window's m_Self.
		this.m_CombineMainScreen.GetComponent<CombineMainScreen>();
		this.m_CombineItemView.GetComponent<CombineItemView>();
		this.m_CombineAfterChoice.GetComponent<AfterChoice>();
		this.m_CombineHeroView.GetComponent<CombineHeroView>();
		// The window always opens on the main screen and registers itself on the back-key stack
		// above the item menu.
		this.m_CombineType = CombineWnd.CombineType.MAINSCREEN;
		this.ChangeCombinType(this.m_CombineType);
		MainScreen.self.ChangeTitleAndBg(8632u, "mainscreen_title_blue", "mainscreen_bg", "ui01");
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.COMBINE_WND);
	}

	/// <summary>
	/// Returns silently with no item chosen, or when m_LimitItem is set and no hero is chosen. num
	/// is sent unchecked as the count.
	/// </summary>
	public void CombineYes(int num)
	{
		if (this.m_ChoiceItemID == 0u)
		{
			return;
		}
		if (this.m_LimitItem && this.m_ChoiceHeroID == 0u)
		{
			return;
		}
		NetworkTask.PostPacket(new C2M_CombineItem
		{
			ItemID = this.m_ChoiceItemID,
			HeroID = this.m_ChoiceHeroID,
			Num = num
		});
	}

	public void ChangeCombinType(CombineWnd.CombineType type)
	{
		this.m_CombineType = type;
		switch (this.m_CombineType)
		{
		case CombineWnd.CombineType.MAINSCREEN:
			this.m_CombineItemView.SetActive(false);
			this.m_CombineAfterChoice.SetActive(false);
			this.m_CombineHeroView.SetActive(false);
			this.m_CombineMainScreen.SetActive(true);
			break;
		case CombineWnd.CombineType.ITEMVIEW:
			// ChoiceType runs before the pane is shown, so the list is rebuilt from the num stored
			// by CombineMainScreen.
			GeneralWnd<CombineItemView>.m_Self.ChoiceType();
			this.m_CombineMainScreen.SetActive(false);
			this.m_CombineAfterChoice.SetActive(false);
			this.m_CombineHeroView.SetActive(false);
			this.m_CombineItemView.SetActive(true);
			break;
		// Hero choosing: the hero object and button area are hidden, and m_CloadChoiceHero is
		// shown.
		case CombineWnd.CombineType.CHOICEHERO:
			this.m_CombineItemView.SetActive(false);
			this.m_CombineMainScreen.SetActive(false);
			this.m_CombineAfterChoice.SetActive(true);
			this.m_CombineHeroView.SetActive(false);
			GeneralWnd<AfterChoice>.m_Self.m_ChoiceType = AfterChoice.ChoiceType.CHOICEHERO;
			GeneralWnd<AfterChoice>.m_Self.m_ChoiceHeroObj.SetActive(false);
			GeneralWnd<AfterChoice>.m_Self.m_BtnArea.SetActive(false);
			GeneralWnd<AfterChoice>.m_Self.m_CloadChoiceHero.SetActive(true);
			GeneralWnd<AfterChoice>.m_Self.UpdateItemData();
			break;
		case CombineWnd.CombineType.HEROVIEW:
			this.m_CombineItemView.SetActive(false);
			this.m_CombineMainScreen.SetActive(false);
			this.m_CombineAfterChoice.SetActive(false);
			this.m_CombineHeroView.SetActive(true);
			GeneralWnd<CombineHeroView>.m_Self.GetHeroData();
			break;
		// The reverse of CHOICEHERO: the chosen hero is refreshed, the hero object and buttons are
		// shown, and m_CloadChoiceHero is hidden.
		case CombineWnd.CombineType.AFTERCHOICE:
			this.m_CombineItemView.SetActive(false);
			this.m_CombineMainScreen.SetActive(false);
			this.m_CombineHeroView.SetActive(false);
			this.m_CombineAfterChoice.SetActive(true);
			GeneralWnd<AfterChoice>.m_Self.m_ChoiceType = AfterChoice.ChoiceType.AFTERCHOICE;
			GeneralWnd<AfterChoice>.m_Self.UpdateHero();
			GeneralWnd<AfterChoice>.m_Self.UpdateItemData();
			GeneralWnd<AfterChoice>.m_Self.m_ChoiceHeroObj.SetActive(true);
			GeneralWnd<AfterChoice>.m_Self.m_BtnArea.SetActive(true);
			GeneralWnd<AfterChoice>.m_Self.m_CloadChoiceHero.SetActive(false);
			break;
		}
	}

	public void OpenRuleWnd()
	{
		// Opens the rule popup with two table strings and an empty middle argument.
		GuildMoneyTreeRuleObj.Create(base.transform, new Vector3(0f, 0f, -200f), _STRINGDATA_.GetString(8645u), string.Empty, _STRINGDATA_.GetString(8646u));
	}

	public enum CombineType
	{
		MAINSCREEN,
		ITEMVIEW,
		CHOICEHERO,
		HEROVIEW,
		AFTERCHOICE
	}
}
