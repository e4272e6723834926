using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Tasks.Base;
using UnityEngine;

/// <summary>
/// The tutorial overlay: plays the steps of one tutorial group (_NEWHANDDATA_ rows with that
/// uGroup, in id order), one touch per step, then runs the callback given to ShowNewHand.
/// </summary>
public class NewHandWnd : GeneralWnd<NewHandWnd>
{
    public UILabel m_Text;
    public GameObject m_ClickBox;
    public ClickBoxPlayer m_ClickBoxPlayer;

    public _NEWHANDDATA_[] m_Group = new _NEWHANDDATA_[0];
    public uint m_uPlayIndex = 0;

    private delegateMethod m_CallBack;

    /// <summary>
    /// A group without steps runs the callback at once. An open tutorial is replaced.
    /// </summary>
    public static void ShowNewHand(uint uGroup, delegateMethod callBack = null)
    {
        _NEWHANDDATA_[] steps = _GAMEDATA_<uint, _NEWHANDDATA_>.GetDataList().Where(x => x.uGroup == uGroup).OrderBy(x => x.id).ToArray();
        if (steps.Length == 0)
        {
            DestroyWnd();
            if (callBack != null)
                callBack();
            return;
        }

        Create("NewHandWnd", "ResGUI/NewHandWnd/");
        m_Self.transform.parent = MainScreen.self.transform;
        m_Self.transform.localPosition = new Vector3(0, 0, -1600);
        NGUITools.SetActive(m_Self.gameObject, true);
        MainScreen.self.m_NewHandWnd = m_Self;
        m_Self.m_Group = steps;
        m_Self.m_CallBack = callBack;
        m_Self.PlayStep(0);
    }

    /// <summary>Puts the current step's touch box over a target that only exists at run time.</summary>
    public static void AddTouchBox(Transform parent, Vector3 localPos, Vector3 scale)
    {
        if (m_Self == null)
            return;
        Transform box = m_Self.m_ClickBox.transform;
        box.parent = parent;
        box.localPosition = localPos;
        box.localScale = scale;
        m_Self.m_ClickBox.SetActive(true);
    }

    void PlayStep(uint uIndex)
    {
        m_uPlayIndex = uIndex;
        m_Text.text = _STRINGDATA_.GetString(m_Group[uIndex].uStringID);
        if (m_ClickBoxPlayer == null)
            m_ClickBoxPlayer = m_ClickBox.GetComponent<ClickBoxPlayer>() ?? m_ClickBox.AddComponent<ClickBoxPlayer>();
        m_ClickBoxPlayer.m_ClickBack = NextStep;
    }

    void NextStep()
    {
        if (m_uPlayIndex + 1 < m_Group.Length)
        {
            PlayStep(m_uPlayIndex + 1);
            return;
        }
        delegateMethod back = m_CallBack;
        if (m_ClickBox != null && m_ClickBox.transform.parent != transform)
            Destroy(m_ClickBox);
        DestroyWnd();
        if (back != null)
            back();
    }
}
