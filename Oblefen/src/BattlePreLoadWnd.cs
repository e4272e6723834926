using System.Collections;
using UnityEngine;
using TELRELIN.GameData;

/// <summary>
/// Loading screen put up before a battle: it names the stage (when a map is given), waits a frame
/// for the battle window's resources, then calls back with the caller's param and goes away.
/// </summary>
public class BattlePreLoadWnd : MonoBehaviour
{
    public UILabel m_MapName;
    private WWWResLoader.LoadResBack m_Back;
    private object m_Param;

    public static BattlePreLoadWnd Create(Transform parent, Vector3 localPos, uint uMapID, WWWResLoader.LoadResBack back, object param)
    {
        BattlePreLoadWnd wnd = Create(parent, localPos, back, param);
        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(uMapID);
        wnd.m_MapName.text = mapData != null ? mapData.pName : string.Empty;
        return wnd;
    }

    public static BattlePreLoadWnd Create(Transform parent, Vector3 localPos, WWWResLoader.LoadResBack back, object param)
    {
        BattlePreLoadWnd wnd = GData.dataLoadManager.LoadObject("BattlePreLoadWnd", "ResGUI/BattleWnd/").GetComponent<BattlePreLoadWnd>();
        wnd.transform.parent = parent;
        wnd.transform.localPosition = localPos;
        wnd.m_MapName.text = string.Empty;
        wnd.m_Back = back;
        wnd.m_Param = param;
        NGUITools.SetActive(wnd.gameObject, true);
        wnd.StartCoroutine(wnd.LoadCo());
        return wnd;
    }

    IEnumerator LoadCo()
    {
        yield return null;
        if (m_Back != null)
            m_Back(m_Param);
        Destroy(gameObject);
    }
}
