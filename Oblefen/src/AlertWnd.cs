/*
 * Shows a message popup with a single OK button that runs an optional callback. Create uses the
 * GeneralWnd base to load the shared instance, then positions it. Init sets the text, sizes the
 * background to fit and colours the OK button. CreateNoNetworkVer loads a different prefab and
 * keeps that prefab's own text. OnOK plays a sound and calls the callback; it then destroys the
 * popup unless SetAutoDestroy(false) was called first.
 */
using UnityEngine;

public class AlertWnd : GeneralWnd<AlertWnd>
{
	public delegate void OnCallBack();

	public GameObject m_OK;

	public UILabel m_Text;

	public UISprite m_CommentBg;

	public GameObject m_MoveUpObj;

	public GameObject m_MoveDownObj;

	public AlertWnd.OnCallBack OnOkBack;

	public bool bGUI;

	/// <summary>
	/// Cached by Init so Destroy can remove the whole object; if Init never ran, Destroy removes
	/// only this component.
	/// </summary>
	private GameObject self;

	private bool m_bAutoDestroy = true;

	private void Start()
	{
		GData.soundManager.PlaySound("tip_confirm", "ResDATA/SOUND", false);
        UIEventListener.Get(this.m_OK).onClick += new UIEventListener.VoidDelegate(this.OnOK);
	}

	private void Update()
	{
		// While K is held, the background is resized again every frame.
		if (Input.GetKey(KeyCode.K))
		{
			this.SetBgWH();
		}
	}

	public static AlertWnd Create(Transform parentTrans, Vector3 localPos, string pText, AlertWnd.OnCallBack tOnOKBack = null, bool bCancel = false)
	{
		// The instance comes back through m_Self, not as a return value, so the next lines read it
		// from there.
		AlertWnd.Create("AlertWnd", "ResGUI/CommonWnd/", false);
		GeneralWnd<AlertWnd>.m_Self.transform.parent = parentTrans;
		GeneralWnd<AlertWnd>.m_Self.transform.localPosition = localPos;
		GeneralWnd<AlertWnd>.m_Self.Init(pText, tOnOKBack, bCancel, false);
		NGUITools.SetActive(GeneralWnd<AlertWnd>.m_Self.gameObject, true);
		return GeneralWnd<AlertWnd>.m_Self;
	}

	public static AlertWnd CreateNoNetworkVer(Transform parentTrans, Vector3 localPos, AlertWnd.OnCallBack tOnOKBack)
	{
		AlertWnd componentInstance = GData.dataLoadManager.LoadObject("AlertWndNoNetwork", "ResGUI/CommonWnd/").GetComponent<AlertWnd>();
		componentInstance.transform.parent = parentTrans;
		componentInstance.transform.localPosition = localPos;
		// Passes the label's current text, so the prefab's built-in message is kept.
		componentInstance.Init(componentInstance.m_Text.text, tOnOKBack, false, false);
		componentInstance.gameObject.SetActive(true);
		componentInstance.bGUI = true;
		return componentInstance;
	}

	/// <summary>
	/// bCancel selects the BtnBlack sprites. Otherwise the sprites become BtnRed unless
	/// bNoFrameChange is set; in that case the prefab's sprites and background size are left as
	/// they are.
	/// </summary>
	public void Init(string pText, AlertWnd.OnCallBack tOnOKBack, bool bCancel = false, bool bNoFrameChange = false)
	{
		this.self = base.gameObject;
		this.m_Text.text = pText;
		if (!bNoFrameChange)
		{
			this.SetBgWH();
		}
		this.OnOkBack = tOnOKBack;
		UIImageButton okButton = this.m_OK.GetComponent<UIImageButton>();
		if (okButton != null)
		{
			if (bCancel)
			{
				okButton.normalSprite = "BtnBlack";
				okButton.hoverSprite = "BtnBlack";
				okButton.pressedSprite = "BtnBlack";
			}
			else if (!bNoFrameChange)
			{
				okButton.normalSprite = "BtnRed";
				okButton.hoverSprite = "BtnRed";
				okButton.pressedSprite = "BtnRed";
			}
			// The target shows the chosen normal sprite, and MakePixelPerfect resizes it to that
			// sprite.
			okButton.target.spriteName = okButton.normalSprite;
			okButton.target.MakePixelPerfect();
		}
	}

	public void SetBgWH()
	{
		Transform bgTransform = this.m_CommentBg.transform;
		Transform textTransform = this.m_Text.transform;
		Vector3 textScale = textTransform.localScale;
		Vector3 bgScale = this.m_Text.relativeSize;
		// Text 2 units tall or less leaves the background and the moved objects untouched.
		if (bgScale.y <= 2f)
		{
			return;
		}
		// The width keeps the background's current scale. For example, a text height of 4 at scale
		// 20 with borders of 10 and 10 gives 4 × 20 + 10 + 10 = 100.
		bgScale.x = bgTransform.localScale.x;
		// For example, 4 lines at a scale of 20 give an extraHeight of 40, and the up and down
		// objects each move 20 outward.
		float extraHeight = (bgScale.y - 2f) * textScale.y;
		bgScale.y *= textScale.y;
		bgScale.y += this.m_CommentBg.border.y + this.m_CommentBg.border.w;
		bgScale.z = 1f;
		bgTransform.localScale = bgScale;
		if (this.m_MoveUpObj != null)
		{
			this.m_MoveUpObj.transform.localPosition = new Vector3(0f, extraHeight / 2f, 0f);
		}
		if (this.m_MoveDownObj != null)
		{
			this.m_MoveDownObj.transform.localPosition = new Vector3(0f, -extraHeight / 2f, 0f);
		}
	}

	public void SetAutoDestroy(bool bAuto)
	{
		this.m_bAutoDestroy = bAuto;
	}

	private void OnOK(GameObject obj)
	{
		GData.soundManager.PlaySound("click_next", "ResDATA/SOUND", false);
		if (this.OnOkBack != null)
		{
			this.OnOkBack();
		}
		// With auto-destroy off, the popup stays open after the callback, and the caller must call
		// Destroy.
		if (this.m_bAutoDestroy)
		{
			this.Destroy();
		}
	}

	/// <summary>
	/// Removes the cached game object, then this component.
	/// </summary>
	public void Destroy()
	{
		if (this.self != null)
		{
			UnityEngine.Object.Destroy(this.self);
		}
		UnityEngine.Object.Destroy(this);
	}
}
