/*
 * Shows one guild member as a PvE row: their main hero in a HeroBall, the hero's HP, ATK and DEF,
 * a commission figure and an invite button. Create loads the prefab and builds the ball, while
 * Clone adds a second component onto an existing row and reuses its widgets. Either way, SetData
 * must run afterwards to fill the labels and wire the button. A click on the invite button passes
 * the stored member to the ChooseMember callback.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class PvEGuildObj : MonoBehaviour
{

	public delegate void ChooseMember(MemberObj aMember);

	public UILabel m_HeroAttrib_HP;
	public UILabel m_HeroAttrib_ATK;
	public UILabel m_HeroAttrib_DEF;

	public UILabel m_GuildMemberName;
	public UILabel m_Commission;

	public GameObject m_InviteBtn;

	public HeroBall m_HeroBall;

	/// <summary>
	/// Callback given to Create or Clone; ToChooseMember fires it only when both the callback and
	/// the member are set.
	/// </summary>
	public ChooseMember m_ChooseMember;

	/// <summary>
	/// Holds the local position passed to Create or Clone.
	/// </summary>
	public Vector3 m_Center;

	public MemberObj m_GuildMemberObj;

	private void ToChooseMember(GameObject Obj)
	{
		if (m_ChooseMember != null && m_GuildMemberObj != null)
		{
			m_ChooseMember(m_GuildMemberObj);
		}
	}

	public static PvEGuildObj Create(Transform Parent, Vector3 Pos, MemberObj aMemberObj, ChooseMember Func)
	{
		PvEGuildObj pvEGuildObj = GData.dataLoadManager.LoadObject("PvEGuildObj", "ResGUI/MapWnd/").GetComponent<PvEGuildObj>();
		pvEGuildObj.transform.parent = Parent;
		pvEGuildObj.transform.localPosition = Pos;
		pvEGuildObj.m_ChooseMember = Func;
		// The ball sits at a fixed offset to the left of the row. The drag component lets drags
		// that start on it scroll the enclosing NGUI panel.
		pvEGuildObj.m_HeroBall = HeroBall.CreateByFriendObj(pvEGuildObj.transform, new Vector3(-261.5f, 0.5f, -3f), aMemberObj.mainHeroDBData, HeroSelectWnd.FilterResult.NONE);
		pvEGuildObj.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();

		NGUITools.SetActive(pvEGuildObj.gameObject, true);

		pvEGuildObj.m_Center = Pos;
		pvEGuildObj.m_GuildMemberObj = aMemberObj;

		return pvEGuildObj;
	}

	public static PvEGuildObj Clone(PvEGuildObj src, Vector3 Pos, MemberObj aMemberObj, ChooseMember Func)
	{
		// The new component lives on src's own GameObject and takes its widget references, so both
		// components write to the same labels, ball and button.
		PvEGuildObj pvEGuildObj = src.gameObject.AddComponent<PvEGuildObj>();
		pvEGuildObj.m_HeroBall = src.m_HeroBall;
		pvEGuildObj.m_GuildMemberName = src.m_GuildMemberName;
		pvEGuildObj.m_HeroAttrib_HP = src.m_HeroAttrib_HP;
		pvEGuildObj.m_HeroAttrib_ATK = src.m_HeroAttrib_ATK;
		pvEGuildObj.m_HeroAttrib_DEF = src.m_HeroAttrib_DEF;
		pvEGuildObj.m_Commission = src.m_Commission;
		pvEGuildObj.m_InviteBtn = src.m_InviteBtn;
		pvEGuildObj.m_GuildMemberObj = aMemberObj;
		pvEGuildObj.m_ChooseMember = Func;

		pvEGuildObj.m_Center = Pos;

		return pvEGuildObj;
	}

	public void SetData()
	{
		// Without a member, nothing is drawn and the invite button stays unwired.
		if (m_GuildMemberObj == null)
		{
			return;
		}

		m_GuildMemberName.text = m_GuildMemberObj.pName;
		m_HeroBall.UpdateDataForFriend(m_GuildMemberObj.mainHeroDBData);

		_HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_GuildMemberObj.mainHeroDBData.uXID);
        ProtoHero aProtoHero = new ProtoHero(m_GuildMemberObj.mainHeroDBData);

        m_HeroAttrib_HP.text = aProtoHero.nHPMax.ToString();
        m_HeroAttrib_ATK.text = aProtoHero.nATK.ToString();
        m_HeroAttrib_DEF.text = aProtoHero.nDEF.ToString();
		m_Commission.text = heroData.GetCommission(m_GuildMemberObj.mainHeroDBData).ToString();

		// Assigning onClick replaces any earlier handler, so calling SetData again does not stack
		// clicks.
		UIEventListener.Get(m_InviteBtn).onClick = ToChooseMember;
	}

}
