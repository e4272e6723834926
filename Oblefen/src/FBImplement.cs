/*
 * Keeps a static handle to the Facebook helper and picks a permission string by country. The
 * Facebook entry points have empty bodies, and FBIsPlayerLogin always returns false.
 */
using UnityEngine;

public class FBImplement : MonoBehaviour {

	public static FBImplement m_self;
	public ShareDelegate m_ShareDelegate;
	private string m_Permissions = string.Empty;
	#region define
	public delegate void ShareDelegate(bool isSuccess);
	#endregion
	void Awake() 
	{
		m_self = this;

		if(GData.CheckCountry_TW())
		{
			m_Permissions = "publish_actions";
		}

		// TI is checked after TW, so its string wins when both checks pass.
		if(GData.CheckCountry_TI())
		{
			m_Permissions = "public_profile,email,user_friends,publish_actions";
		}
	}

	#region Life Cycle Events
	public void FBLogin()
	{
	}

	public void FBLogout()
	{
	}

	public void FBScreenshotShare()
	{
	}

	public void FBBundleAccount()
	{
	}

	public void FBShareMessage(string pSubTitle,string pMessage,ShareDelegate callBack)
	{
	}

	public void FBGetPlayingGameFriends()
	{
	}

	public void FBInvite()
	{
	}
	#endregion
	public bool FBIsPlayerLogin()
	{
		return false;
	}
}
