/*
 * Create loads the voice button prefab, places it under the parent and stores the voice name and
 * index. The visible label is the index plus one, and the object name is the index padded to three
 * digits, e.g. index 4 shows "5" and is named "004". The condition type then decides the lock: a
 * hero level or VIP level below nCondition locks the button, and NULL leaves it open.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>One voice line button of the hero detail; locked (not clickable) until its condition is met.</summary>
public class HeroVoiceObj : MonoBehaviour
{
    public enum CONDITION_TYPE
    {
        NULL,
        HERO_LEVEL,
        VIP_LEVEL,
    }

    public UILabel m_Name;
    public GameObject m_Lock;

    public string m_pVoiceName;
    public int m_nIndex;

    public static HeroVoiceObj Create(Transform parent, Vector3 pos, string pVoiceName, int nCondition, int nIndex, CONDITION_TYPE type, DB_HERO_DATA heroDBData)
    {
        HeroVoiceObj obj = GData.dataLoadManager.LoadObject("HeroVoiceObj", "ResGUI/HeroWnd/").GetComponent<HeroVoiceObj>();
        obj.transform.parent = parent;
        obj.transform.localPosition = pos;
        obj.transform.localScale = Vector3.one;
        NGUITools.SetActive(obj.gameObject, true);
        obj.m_pVoiceName = pVoiceName;
        obj.m_nIndex = nIndex;
        obj.name = nIndex.ToString("000");
        obj.m_Name.text = (nIndex + 1).ToString();

        bool bLock = false;
        switch (type)
        {
            case CONDITION_TYPE.HERO_LEVEL:
                // A missing hero record counts as locked.
                bLock = heroDBData == null || heroDBData.nLevel < nCondition;
                break;
            case CONDITION_TYPE.VIP_LEVEL:
                bLock = CalculationsData.GetVIPLevel(GData.GetCountryString(), GData.PlayerParams.m_SelfData.nVIPPoint) < nCondition;
                break;
        }
        obj.m_Lock.SetActive(bLock);
        // A locked button also has its collider turned off, when it has one, so it takes no
        // clicks.
        if (obj.collider != null)
        {
            obj.collider.enabled = !bLock;
        }
        return obj;
    }
}
