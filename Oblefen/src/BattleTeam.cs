/*
 * Builds and tracks one side's battle units on screen. Init fills a table of base positions per
 * team slot, mirrored on X by side, and adds a disabled TweenPosition; without Init every AddUnit
 * call returns false, because the slot lookup fails. AddUnit creates a child object per hero,
 * places and scales it, attaches a BattleUnit and indexes it by slot. RemoveUnit and Clear destroy
 * those units, and BuffEffect forwards a buff to whichever unit holds a slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TELRELIN.Battle;

public class BattleTeam : MonoBehaviour
{
    /// <summary>
    /// Shift toward the center for heroes with bFront: left base X -90 becomes 90, right base X 90
    /// becomes -90.
    /// </summary>
    public const float fFrontOffsetX = 180f;
    public bool bLeft;
    public TweenPosition m_TweenPos;
    public BattleWnd m_BattleWnd;
    /// <summary>
    /// Keyed by slot and kept in CTeamPos order, so each slot holds at most one unit.
    /// </summary>
    public SortedList<TELRELIN.GameData.CTeamPos, BattleUnit> m_Units = new SortedList<TELRELIN.GameData.CTeamPos, BattleUnit>();
    /// <summary>
    /// Base point per slot; front and back slots share a point, and assist slots sit far out at X
    /// ±720.
    /// </summary>
    public Dictionary<TELRELIN.GameData.CTeamPos, Vector3> m_vUnitPos = new Dictionary<TELRELIN.GameData.CTeamPos, Vector3>();

    public void Init(BattleWnd t_BattleWnd, bool t_bLeft)
    {
        m_BattleWnd = t_BattleWnd;
        bLeft = t_bLeft;

        // Dictionary.Add throws on a key already present, so Init can run only once per team.
        if (bLeft)
        {
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_FRONT_UP, new Vector3(-90f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_BACK_UP, new Vector3(-90f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_FRONT_DOWN, new Vector3(-90f, -120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_BACK_DOWN, new Vector3(-90f, -120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_ASSIST_UP, new Vector3(-720f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_ASSIST_DOWN, new Vector3(-720f, -120f, 0f));
        }
        else
        {
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_FRONT_UP, new Vector3(90f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_BACK_UP, new Vector3(90f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_FRONT_DOWN, new Vector3(90f, -120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_BACK_DOWN, new Vector3(90f, -120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_ASSIST_UP, new Vector3(720f, 120f, 0f));
            m_vUnitPos.Add(TELRELIN.GameData.CTeamPos.TP_ASSIST_DOWN, new Vector3(720f, -120f, 0f));
        }

        // Added disabled so the team does not move until a caller sets up and enables the tween.
        m_TweenPos = gameObject.AddComponent<TweenPosition>();
        m_TweenPos.enabled = false;
    }

    public bool AddUnit(CHero aHero)
    {
        // Both checks run before any GameObject is made, so a rejected hero leaves nothing behind.
        if (m_Units.ContainsKey(aHero.TeamPos))
        {
            return false;
        }
        if (!m_vUnitPos.ContainsKey(aHero.TeamPos))
        {
            return false;
        }
        GameObject unitObj = new GameObject("UnitObj");
        unitObj.transform.parent = this.transform;
        // Raised or lowered by the group's offset: TP_FRONT_UP (-90,120) with nOffsetY 20 gives
        // (-90,100).
        Vector3 vPos = m_vUnitPos[aHero.TeamPos] + new Vector3(0f, -aHero.GroupData.nOffsetY, 0f);
        // Continuing the example, a front hero on the left lands at (90,100).
        if (aHero.bFront)
        {
            if (bLeft)
            {
                vPos += new Vector3(fFrontOffsetX, 0f, 0f);
            }
            else
            {
                vPos -= new Vector3(fFrontOffsetX, 0f, 0f);
            }
        }

        // Only left-side heroes with a special size use these fixed positions, which ignore slot
        // and bFront and only subtract nOffsetY; US_XLARGER with nOffsetY 20 sits at (0,85).
        // Right-side heroes always use vPos at normal scale.
        if (bLeft && aHero.m_UnitSize!= CHero.UnitSize.US_NORMAL)
        {
            if (aHero.m_UnitSize == CHero.UnitSize.US_LARGER)
            {
                unitObj.transform.localPosition = new Vector3(0f, 0f - aHero.GroupData.nOffsetY, 0f);
                unitObj.transform.localEulerAngles = Vector3.zero;
                unitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
            }
            else if(aHero.m_UnitSize == CHero.UnitSize.US_XLARGER)
            {
                unitObj.transform.localPosition = new Vector3(0f, 105f - aHero.GroupData.nOffsetY, 0f);
                unitObj.transform.localEulerAngles = Vector3.zero;
                unitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
            }
            else if (aHero.m_UnitSize == CHero.UnitSize.US_XLARGER_NEG)
            {
                    unitObj.transform.localPosition = new Vector3(0f, -105f - aHero.GroupData.nOffsetY, 0f);
                    unitObj.transform.localEulerAngles = Vector3.zero;
                    unitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
            }
            else if (aHero.m_UnitSize == CHero.UnitSize.US_XLARGER_RIGHT)
            {
                unitObj.transform.localPosition = new Vector3(90f, 0f - aHero.GroupData.nOffsetY, 0f);
                unitObj.transform.localEulerAngles = Vector3.zero;
                unitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
            }
            else if (aHero.m_UnitSize == CHero.UnitSize.US_XLARGER_LEFT)
            {
                unitObj.transform.localPosition = new Vector3(-90f, 0f - aHero.GroupData.nOffsetY, 0f);
                unitObj.transform.localEulerAngles = Vector3.zero;
                unitObj.transform.localScale = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
            }
            else
            {
                // Any other non-normal size falls back to the slot position at normal scale.
                unitObj.transform.localPosition = vPos;
                unitObj.transform.localEulerAngles = Vector3.zero;
                unitObj.transform.localScale = Vector3.one;
            }
        }
        else {
            unitObj.transform.localPosition = vPos;
            unitObj.transform.localEulerAngles = Vector3.zero;
            unitObj.transform.localScale = Vector3.one;
        }
        BattleUnit unit = unitObj.AddComponent<BattleUnit>();
        // The transform is already placed when SetData runs, and the unit receives this team as
        // its owner.
        unit.SetData(this, aHero);
        // Safe from a duplicate key because the slot was checked as free above.
        m_Units.Add(aHero.TeamPos, unit);
        return true;
    }

    public void RemoveUnit(TELRELIN.GameData.CTeamPos aTeamPos)
    {
        // An empty slot is ignored.
        if (m_Units.ContainsKey(aTeamPos))
        {
            BattleUnit unit = m_Units[aTeamPos];
            // Removed from the map first so later lookups miss it; Unity defers Destroy to the end
            // of the frame, so the object stays visible until then.
            m_Units.Remove(aTeamPos);
            Object.Destroy(unit.gameObject);
            Object.Destroy(unit);
        }
    }

    public void Clear()
    {
        // Keys are copied because RemoveUnit changes m_Units, and enumerating a collection while
        // changing it throws.
        TELRELIN.GameData.CTeamPos[] keys = m_Units.Keys.ToArray();
        foreach (TELRELIN.GameData.CTeamPos key in keys)
        {
            RemoveUnit(key);
        }
        m_Units.Clear();
    }

    public void BuffEffect(TELRELIN.GameData.CTeamPos aTeamPos, uint uBuffID, bool bShow, bool bPassive, float fDelay)
    {
        if (m_Units.ContainsKey(aTeamPos))
        {
            BattleUnit unit = m_Units[aTeamPos];
            // Unity's overloaded == also treats a destroyed component as null, so a unit destroyed
            // elsewhere but still mapped is skipped.
            if (unit != null)
            {
                unit.BuffEffect(uBuffID, bShow, bPassive, fDelay);
            }
        }
    }
}
