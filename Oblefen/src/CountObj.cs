using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The badge on a menu button. A count above 0 shows the number, -1 the full mark, -2 the hint
/// mark, and 0 hides the badge. The last count of each type is kept, so a badge that appears
/// later shows it too.
/// </summary>
public class CountObj : MonoBehaviour
{
    public enum CountType
    {
        MENU_SKILL,
        MENU_SOCIAL,
        MENU_INTERACTIVE,
        MAINWND_QUEST,
        MAINWND_ACTIVITY,
        MAINWND_ADVENTURE,
        MAINWND_WORKSHOP,
        MAINWND_ITEM,
        HF_CT_HEROLEVELUP,
        PRINCESS_FAVORABLE,
    }

    static Dictionary<CountType, int> m_Counts = new Dictionary<CountType, int>();
    static List<CountObj> m_CountObjs = new List<CountObj>();

    public CountType m_Type;
    public UILabel m_Num;
    public GameObject m_Full;
    public GameObject m_Hint;

    public static void ShowCountObj(CountType type, int nCount)
    {
        m_Counts[type] = nCount;
        foreach (CountObj obj in m_CountObjs)
        {
            if (obj.m_Type == type)
                obj.Show(nCount);
        }
    }

    void Awake()
    {
        m_CountObjs.Add(this);
    }

    void OnEnable()
    {
        int nCount;
        Show(m_Counts.TryGetValue(m_Type, out nCount) ? nCount : 0);
    }

    void OnDestroy()
    {
        m_CountObjs.Remove(this);
    }

    void Show(int nCount)
    {
        m_Num.text = nCount.ToString();
        m_Num.gameObject.SetActive(nCount > 0);
        m_Full.SetActive(nCount == -1);
        m_Hint.SetActive(nCount == -2);
    }
}
