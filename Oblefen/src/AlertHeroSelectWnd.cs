/*
 * Shows a hero picker inside a popup and passes the chosen heroes to a caller's delegate. Create
 * removes any instance held in the static self, loads the prefab and calls Init. Init builds an
 * inner HeroSelectWnd whose selection callback is GetHeroListData, so every selection passes
 * through this class before it reaches the caller. With a limit of one, a selection is forwarded
 * at once and the popup closes; otherwise the list is kept until the confirm button forwards it.
 * Every close path goes through DestroyWnd, which hands the close to BackKeys.
 */
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class AlertHeroSelectWnd : MonoBehaviour
{
	private enum SendType
	{
		CLICK_AND_DESTROY,
		CONFIRM_AND_DESTROY
	}

	/// <summary>
	/// Holds the most recently created instance, so Create can remove it before building a new one.
	/// </summary>
	public static AlertHeroSelectWnd self;

	public UIButton m_ConfirmBtn;

	public UIButton m_CancelBtn;

	public GameObject m_Background;

	private int m_nSelectLimit;

	public HeroSelectWnd m_HeroSelectWnd;

	private HeroSelectWnd.ClickDelegate m_ClickD;

	/// <summary>
	/// Set in Init: CLICK_AND_DESTROY when the limit is 1, otherwise CONFIRM_AND_DESTROY.
	/// </summary>
	private AlertHeroSelectWnd.SendType m_SendType;

	private List<DB_HERO_DATA> m_HeroList = new List<DB_HERO_DATA>();

	private void Start()
	{
        UIEventListener.Get(m_ConfirmBtn.gameObject).onClick += this.ClickConfirm;
        UIEventListener.Get(m_CancelBtn.gameObject).onClick += this.ClickCancel;
        // A click on the background closes the popup the same way confirm and single selection do.
        UIEventListener.Get(m_Background).onClick += this.DestroyWnd;
	}

	public static AlertHeroSelectWnd Create(Transform parentTrans, Vector3 localPos, HeroSelectWnd.WndSize wndSize, int nSelectLimit, HeroSelectWnd.HeroNumType heroNumType, HeroSelectWnd.ClickDelegate clickD, HeroSelectWnd.FilterType filterType)
	{
		if (AlertHeroSelectWnd.self != null)
		{
			// Removed immediately rather than at the end of the frame, before the new instance
			// takes its place in self.
			UnityEngine.Object.DestroyImmediate(AlertHeroSelectWnd.self.gameObject);
		}
		// A limit of zero or below is treated as 1; for example, -3 becomes 1 and selects the
		// single-click mode.
		if (nSelectLimit <= 0)
		{
			nSelectLimit = 1;
		}
		AlertHeroSelectWnd componentInstance = GData.dataLoadManager.LoadObject("AlertHeroSelectWnd", "ResGUI/CommonWnd/").GetComponent<AlertHeroSelectWnd>();
		NGUITools.SetActive(componentInstance.gameObject, true);
		AlertHeroSelectWnd.self = componentInstance;
		componentInstance.transform.parent = parentTrans;
		componentInstance.transform.localPosition = localPos;
		componentInstance.m_ClickD = clickD;
		componentInstance.Init(wndSize, nSelectLimit, heroNumType, clickD, filterType);
		return componentInstance;
	}

	private void Init(HeroSelectWnd.WndSize wndSize, int nSelectLimit, HeroSelectWnd.HeroNumType heroNumType, HeroSelectWnd.ClickDelegate clickD, HeroSelectWnd.FilterType filterType)
	{
		if (this.m_HeroSelectWnd != null)
		{
			UnityEngine.Object.Destroy(this.m_HeroSelectWnd.gameObject);
		}
		// The caller's delegate is not passed in here, so the inner window reports to
		// GetHeroListData instead. The z of -1 sets its depth under this popup.
		this.m_HeroSelectWnd = HeroSelectWnd.Create(base.transform, new Vector3(0f, 0f, -1f), wndSize, nSelectLimit, heroNumType, new HeroSelectWnd.ClickDelegate(this.GetHeroListData), filterType);
		// If the inner window could not be made, the popup closes at once.
		if (this.m_HeroSelectWnd == null)
		{
			this.DestroyWnd(null);
			return;
		}
		this.m_ClickD = clickD;
		this.m_nSelectLimit = nSelectLimit;
		// Seeds the list with whatever the inner window already has selected.
		this.m_HeroList = this.m_HeroSelectWnd.GetSelectedHeroData();
		if (this.m_nSelectLimit == 1)
		{
			this.m_SendType = AlertHeroSelectWnd.SendType.CLICK_AND_DESTROY;
			this.m_ConfirmBtn.gameObject.SetActive(false);
			this.m_CancelBtn.gameObject.SetActive(false);
			return;
		}
		if (wndSize == HeroSelectWnd.WndSize.ROWS_4)
		{
			this.m_ConfirmBtn.gameObject.SetActive(false);
			this.m_CancelBtn.gameObject.SetActive(false);
		}
		else if (wndSize == HeroSelectWnd.WndSize.ROWS_1)
		{
			// For ROWS_1, both buttons move to y = -300 and keep their z.
			this.m_ConfirmBtn.transform.localPosition = new Vector3(0f, -300f, this.m_ConfirmBtn.transform.localPosition.z);
			this.m_CancelBtn.transform.localPosition = new Vector3(100f, -300f, this.m_CancelBtn.transform.localPosition.z);
		}
		this.m_SendType = AlertHeroSelectWnd.SendType.CONFIRM_AND_DESTROY;
		// After either size branch, confirm is shown and cancel is hidden, so this state holds for
		// every limit above 1.
		this.m_ConfirmBtn.gameObject.SetActive(true);
		this.m_CancelBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Null lists are ignored. Otherwise the list is stored, and in single-click mode it is
	/// forwarded and the popup closed.
	/// </summary>
	private void GetHeroListData(List<DB_HERO_DATA> list)
	{
		if (list == null)
		{
			return;
		}
		this.m_HeroList = list;
		if (this.m_SendType == AlertHeroSelectWnd.SendType.CLICK_AND_DESTROY)
		{
			if (this.m_ClickD != null)
			{
				this.m_ClickD(this.m_HeroList);
			}
			this.DestroyWnd(null);
		}
	}

	private void ClickConfirm(GameObject go)
	{
		if (this.m_ClickD != null)
		{
			this.m_ClickD(this.m_HeroList);
		}
		this.DestroyWnd(null);
	}

	private void ClickCancel(GameObject go)
	{
		// Clears the list on both sides without calling the delegate; the popup stays open.
		this.m_HeroList.Clear();
		this.m_HeroSelectWnd.DeselectAll();
	}

	private void DestroyWnd(GameObject go)
	{
		// The clicked object is not used; the back-key stack performs the close.
		BackKeys.self.PlayBack(null);
	}
}
