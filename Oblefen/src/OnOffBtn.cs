/*
 * Two-area toggle for the single setting named by m_Key. Init reads the stored value from
 * PlayerPrefs under the enum member's name, treating a missing value as on, and shows the matching
 * sprite. A click on either area goes through Change, which applies the setting at once and marks
 * it dirty. The new value is written to PlayerPrefs only when the object is disabled, and only if
 * a change happened since it was last enabled. At that point, if the battle window is active, job
 * and buff icons are shown or hidden from their stored settings.
 */
using UnityEngine;

public class OnOffBtn : MonoBehaviour
{
	public GameObject m_OnArea;
	public GameObject m_OffArea;
	public UISprite m_Btn;
	public ON_OR_OFF m_NowType;
    public SET_WHAT m_Key;
    /// <summary>
    /// Set by Change and cleared on each enable; it decides whether OnDisable writes anything.
    /// </summary>
    private bool bSave = false;

	/// <summary>
	/// OFF is 0 and ON is 1; these are the values stored as floats.
	/// </summary>
	public enum ON_OR_OFF
	{
        OFF,
		ON
	}

    /// <summary>
    /// Member names are used as PlayerPrefs keys, so renaming a member makes its stored value
    /// unreachable.
    /// </summary>
    public enum SET_WHAT
    {
        BGMValue,
        SEValue,
        VoiceValue,
        JOB_VALUE,
        BATTLE_EFFECT_VALUE,
        NOTIFY_VALUE,
        Resoulution_VALUE,
        China_Voice,
        BATTLE_BUFF_VALUE,
    }

	void Start()
	{
        Init();
	}

    /// <summary>
    /// Cleared on each enable, so closing the toggle without a change writes nothing.
    /// </summary>
    void OnEnable()
    {
        bSave = false;
    }

	void OnDisable()
    {
        if(bSave)
        {
            PlayerPrefs.SetFloat(m_Key.ToString(), (float)m_NowType);

            // The icons are refreshed after any saved toggle, not only the job or buff one, and
            // both are read from their stored values.
            if(MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.gameObject.activeInHierarchy)
            {
                // The default of 1 means a setting that was never saved counts as on.
                if(PlayerPrefs.GetFloat(SET_WHAT.JOB_VALUE.ToString(), 1) > 0)
                {
                    foreach(var obj in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                    {
                        if(obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
                else
                {
                    foreach (var obj in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }
                }

                if (PlayerPrefs.GetFloat(SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0)
                {
                    foreach (var obj in MainScreen.self.m_BattleWnd.m_BuffCollect)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(true);
                        }
                    }
                }
                else
                {
                    foreach (var obj in MainScreen.self.m_BattleWnd.m_BuffCollect)
                    {
                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                    }
                }
            }
        }        
    }

	void Init()
    {
        // The China_Voice flag is rebuilt from the voice path each time: an empty or absent
        // ESTSVoicePath gives 0, and any other value gives 1.
        if(m_Key == SET_WHAT.China_Voice)
        {
            if(PlayerPrefs.GetString("ESTSVoicePath") == string.Empty)
            {
                PlayerPrefs.SetFloat("China_Voice", 0f);
            }
            else
            {
                PlayerPrefs.SetFloat("China_Voice", 1f);
            }
        }

        // Any nonzero stored value reads as ON, and a missing key defaults to 1.
        m_NowType = PlayerPrefs.GetFloat(m_Key.ToString(), 1) == 0 ? ON_OR_OFF.OFF : ON_OR_OFF.ON;

		// Plain assignment rather than +=, so running Init again replaces the handlers instead of
		// stacking them.
		UIEventListener.Get(m_OnArea).onClick = ChangeOn;
		UIEventListener.Get(m_OffArea).onClick = ChangeOff;

        if (GData.CheckCountry_CH())
        {
            // The enum's ToString gives "ON" or "OFF", so the sprite name is, for example,
            // "ON_cn".
            m_Btn.LoadAndSetIconExbyAtlas(m_NowType + "_cn", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_JP())
        {
            m_Btn.LoadAndSetIconExbyAtlas(m_NowType + "_JP", "uiWordForJP", true);
        }
        else
        {
            m_Btn.spriteName = m_NowType.ToString();
        }
	}

	void ChangeOn(GameObject Obj)
	{
		Change(ON_OR_OFF.ON);
	}

	void ChangeOff(GameObject Obj)
	{
		Change(ON_OR_OFF.OFF);
	}

	void Change(ON_OR_OFF OnOrOff)
	{
        // Clicking the side that is already active returns before bSave is set, so nothing gets
        // saved.
        if (m_NowType == OnOrOff) return;
 
        m_NowType = OnOrOff;

        if (GData.CheckCountry_CH())
        {
            m_Btn.LoadAndSetIconExbyAtlas(m_NowType + "_cn", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_JP())
        {
            m_Btn.LoadAndSetIconExbyAtlas(m_NowType + "_JP", "uiWordForJP", true);
        }
        else
        {
            m_Btn.spriteName = m_NowType.ToString();
        }

        switch (m_Key)
        {
            case SET_WHAT.BGMValue:
                // Volume is either full or silent, with no level in between.
                GData.soundManager.BgmVolume = (m_NowType == ON_OR_OFF.ON) ? 1f : 0f;
                break;
            case SET_WHAT.SEValue:
                GData.soundManager.SoundVolume = (m_NowType == ON_OR_OFF.ON) ? 1f : 0f;
                break;
            case SET_WHAT.VoiceValue:
                GData.soundManager.VoiceVolume = (m_NowType == ON_OR_OFF.ON) ? 1f : 0f;
                break;
            case SET_WHAT.BATTLE_EFFECT_VALUE:
                if(MainScreen.self.m_BattleWnd != null )
                {
                    // Both cloud layers are searched including inactive children, so hidden clouds
                    // also get switched.
                    BGRandomCloud[] CloudObjsFront = MainScreen.self.m_BattleWnd.m_BGCloudFront.GetComponentsInChildren<BGRandomCloud>(true);
                    BGRandomCloud[] CloudObjsBack = MainScreen.self.m_BattleWnd.m_BGCloudRear.GetComponentsInChildren<BGRandomCloud>(true);

                    foreach (var cloud in CloudObjsFront)
                    {
                        cloud.m_CloudSP.gameObject.SetActive(m_NowType == ON_OR_OFF.ON);
                    }

                    foreach (var cloud in CloudObjsBack)
                    {
                        cloud.m_CloudSP.gameObject.SetActive(m_NowType == ON_OR_OFF.ON);
                    }
                }
                break;
            case SET_WHAT.Resoulution_VALUE:
                // Passes the opposite of the toggle, so ON sends false.
                GData.gameMainObject.SetResolution(!(m_NowType == ON_OR_OFF.ON));
                break;
            case SET_WHAT.China_Voice:
                if (m_NowType == ON_OR_OFF.ON)
                {
                    GData.soundManager.VoicePath = "_CH";
                    PlayerPrefs.SetString("ESTSVoicePath", GData.soundManager.VoicePath);
                }
                else
                {
                    GData.soundManager.VoicePath = string.Empty;
                    PlayerPrefs.SetString("ESTSVoicePath", GData.soundManager.VoicePath);
                }
                break;
            // JOB_VALUE, NOTIFY_VALUE and BATTLE_BUFF_VALUE have no immediate effect here; they
            // act only through the stored value, with job and buff applied in OnDisable.
            default:
                break;
        }

        bSave = true;
	}

    public static bool IsOnOrOff(SET_WHAT What)
    {
        // Only an exact 1 counts as on here, while Init treats any nonzero value as on. Because
        // stored values are only ever 0 or 1, the two readings agree.
        return PlayerPrefs.GetFloat(What.ToString(), 1) == 1;
    }
}
