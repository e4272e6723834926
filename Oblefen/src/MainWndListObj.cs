/*
 * Represents one main-menu button. Init stores its type, sets the matching atlas icon and
 * string-table title, and tells MainScreen the type. OnClick forwards the stored type to the
 * owning MainWnd.
 */
using UnityEngine;
using TELRELIN.GameData;

public class MainWndListObj : MonoBehaviour 
{
	public enum TYPE
	{
		NEWS = 0,
		EVENT,
		QUEST,
		DAILY_GIFT,
		MAINHERO,
		ITEM,
		WORKSHOP,
		ADVENTURE,
		SETTING,
		ANNOUNCE,
		VIENTIANEBOOK,
	}


	public UILabel m_Title;
	public UISprite m_Icon;
	/// <summary>
	/// Must be assigned before any click; MainWnd.Init sets it before calling Init.
	/// </summary>
	public MainWnd m_MainWnd;

	public TYPE m_Type;
	
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Titles come from the string table by fixed id; a type with no case keeps its current text.
	/// </summary>
	void UpdateTitle()
	{
		switch(m_Type)
		{
		case TYPE.NEWS:
			m_Title.text = _STRINGDATA_.GetString(1001);
			break;
		case TYPE.EVENT:
			m_Title.text = _STRINGDATA_.GetString(1002);
			break;
		case TYPE.QUEST:
			m_Title.text = _STRINGDATA_.GetString(1003);
			break;
		case TYPE.DAILY_GIFT:
			m_Title.text = _STRINGDATA_.GetString(1004);
			break;
		case TYPE.MAINHERO:
			m_Title.text = _STRINGDATA_.GetString(4203);
			break;
		case TYPE.ITEM:
			m_Title.text = _STRINGDATA_.GetString(4903);
			break;
		case TYPE.WORKSHOP:
			m_Title.text = _STRINGDATA_.GetString(1104);
			break;
		case TYPE.ADVENTURE:
			m_Title.text = _STRINGDATA_.GetString(4201);
			break;
		case TYPE.SETTING:
			m_Title.text = _STRINGDATA_.GetString(4202);
			break;
		case TYPE.ANNOUNCE:
			m_Title.text = _STRINGDATA_.GetString(5520);
			break;
		case TYPE.VIENTIANEBOOK:
			m_Title.text = _STRINGDATA_.GetString(1012);
			break;
		}
	}
	
	/// <summary>
	/// Every icon comes from the same button-menu atlas, and ANNOUNCE reuses the NEWS icon.
	/// </summary>
	void UpdateIcon()
	{
		switch(m_Type)
		{
		case TYPE.NEWS:
			m_Icon.LoadAndSetIconExbyAtlas("icon_news","ui_btnmenu");
			break;
		case TYPE.EVENT:
			m_Icon.LoadAndSetIconExbyAtlas("icon_event","ui_btnmenu");
			break;
		case TYPE.QUEST:
			m_Icon.LoadAndSetIconExbyAtlas("icon_quest","ui_btnmenu");
			break;
		case TYPE.DAILY_GIFT:
			m_Icon.LoadAndSetIconExbyAtlas("icon_attendancebook","ui_btnmenu");
			break;
		case TYPE.MAINHERO:
			m_Icon.LoadAndSetIconExbyAtlas("change_main_hero","ui_btnmenu");
			break;
		case TYPE.ITEM:
			m_Icon.LoadAndSetIconExbyAtlas("itemmenu","ui_btnmenu");
			break;
		case TYPE.WORKSHOP:
			m_Icon.LoadAndSetIconExbyAtlas("workshop","ui_btnmenu");
			break;
		case TYPE.ADVENTURE:
			m_Icon.LoadAndSetIconExbyAtlas("advanture","ui_btnmenu");
			break;
		case TYPE.SETTING:
			m_Icon.LoadAndSetIconExbyAtlas("system_setting","ui_btnmenu");
			break;
		case TYPE.ANNOUNCE:
			m_Icon.LoadAndSetIconExbyAtlas("icon_news","ui_btnmenu");
			break;
		case TYPE.VIENTIANEBOOK:
			m_Icon.LoadAndSetIconExbyAtlas("eventbook","ui_btnmenu");
			break;
		}
	}
	
	/// <summary>
	/// NGUI sends this message when the button's collider is clicked.
	/// </summary>
	void OnClick()
	{
		m_MainWnd.OnPressBtn(this.m_Type);
	}
	
	/// <summary>
	/// The type is stored first because UpdateIcon, UpdateTitle and the MainScreen call all read
	/// m_Type.
	/// </summary>
	public void Init(TYPE type)
	{
		m_Type = type;
		UpdateIcon();
		UpdateTitle();
		MainScreen.self.UpdateGDData(m_Type);
	}
}
