// Stand-in for the NGUI toolkit: UIGrid, which lays its active children out in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;
    public bool hideInactive = true;

    bool mStarted = false;

    /// <summary>The project's own member: marks the grid started, so Reposition lays out at once
    /// rather than waiting for Start.</summary>
    public void SetStartValue(bool bStarted = true)
    {
        mStarted = bStarted;
    }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Places the children (in name order when sorted) cell by cell, starting a new line
    /// after maxPerLine; z is kept.</summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
