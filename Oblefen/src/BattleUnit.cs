using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Battle;
using TELRELIN.GameData;

/// <summary>
/// One hero standing in a BattleTeam slot: its face, its job icon (listed in the battle window's
/// m_JobIconCollect) and one icon per buff it carries (listed in m_BuffCollect), so the battle
/// settings can hide them.
/// </summary>
public class BattleUnit : MonoBehaviour
{
    public BattleTeam m_Team;
    public CHero m_Hero;
    public UISprite m_Face;
    public UISprite m_JobIcon;
    private Dictionary<string, GameObject> m_BuffIcons = new Dictionary<string, GameObject>();

    public void SetData(BattleTeam team, CHero hero)
    {
        m_Team = team;
        m_Hero = hero;
        name = hero.TeamPos.ToString();
        m_Face = AddSprite("Face", Vector3.zero);
        m_JobIcon = AddSprite("JobIcon", new Vector3(0f, 60f, -1f));
        if (hero.XmlData != null)
        {
            m_Face.LoadAndSetIconEx(hero.XmlData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true);
            m_JobIcon.LoadAndSetIconExbyAtlas(_HERODATA_.GetJobString(hero.XmlData.cAttrib), "ui_common01", true);
        }
        m_JobIcon.gameObject.SetActive(PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0);
        m_Team.m_BattleWnd.m_JobIconCollect.Add(m_JobIcon.gameObject);
    }

    UISprite AddSprite(string pName, Vector3 localPos)
    {
        GameObject obj = new GameObject(pName);
        obj.transform.parent = transform;
        obj.transform.localPosition = localPos;
        return obj.AddComponent<UISprite>();
    }

    /// <summary>After fDelay seconds shows (bShow) or takes away the icon of the buff; passive and
    /// active buffs of one id have an icon each.</summary>
    public void BuffEffect(uint uBuffID, bool bShow, bool bPassive, float fDelay)
    {
        StartCoroutine(BuffEffectCo((bPassive ? "PassiveBuff" : "Buff") + uBuffID, bShow, fDelay));
    }

    IEnumerator BuffEffectCo(string pKey, bool bShow, float fDelay)
    {
        if (fDelay > 0f)
            yield return new WaitForSeconds(fDelay);
        GameObject icon;
        if (bShow)
        {
            if (!m_BuffIcons.ContainsKey(pKey))
            {
                icon = AddSprite(pKey, new Vector3(-40f + 20f * m_BuffIcons.Count, -60f, -1f)).gameObject;
                icon.GetComponent<UISprite>().spriteName = pKey;
                icon.SetActive(PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0);
                m_BuffIcons.Add(pKey, icon);
                m_Team.m_BattleWnd.m_BuffCollect.Add(icon);
            }
        }
        else if (m_BuffIcons.TryGetValue(pKey, out icon))
        {
            m_BuffIcons.Remove(pKey);
            m_Team.m_BattleWnd.m_BuffCollect.Remove(icon);
            Destroy(icon);
        }
    }

    void OnDestroy()
    {
        if (m_Team == null || m_Team.m_BattleWnd == null)
            return;
        if (m_JobIcon != null)
            m_Team.m_BattleWnd.m_JobIconCollect.Remove(m_JobIcon.gameObject);
        foreach (GameObject icon in m_BuffIcons.Values)
            m_Team.m_BattleWnd.m_BuffCollect.Remove(icon);
    }
}
