// Stand-in for the NGUI toolkit: UITable, which stacks its active children (in name order) in one
// column, each below the previous by the height of its widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        float yOffset = 0f;
        foreach (Transform t in list)
        {
            float top = float.MinValue, bottom = float.MaxValue;
            Extent(t, Vector3.zero, Vector3.one, ref top, ref bottom);
            if (top < bottom) top = bottom = 0f;
            Vector3 pos = t.localPosition;
            t.localPosition = new Vector3(padding.x, -yOffset - padding.y - top, pos.z);
            yOffset += (top - bottom) + padding.y * 2f;
        }
    }

    /// <summary>Vertical extent of the widgets under <paramref name="t"/> relative to the row's root,
    /// a widget's size being its relative size times its scale.</summary>
    static void Extent(Transform t, Vector3 offset, Vector3 parentScale, ref float top, ref float bottom)
    {
        Vector3 ls = t.localScale;
        Vector3 scale = new Vector3(parentScale.x * ls.x, parentScale.y * ls.y, parentScale.z * ls.z);
        foreach (UIWidget w in t.GetComponents<UIWidget>())
        {
            float h = Mathf.Abs(w.relativeSize.y * scale.y);
            float y = offset.y;
            switch (w.pivot)
            {
                case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Top: case UIWidget.Pivot.TopRight:
                    top = Mathf.Max(top, y); bottom = Mathf.Min(bottom, y - h); break;
                case UIWidget.Pivot.BottomLeft: case UIWidget.Pivot.Bottom: case UIWidget.Pivot.BottomRight:
                    top = Mathf.Max(top, y + h); bottom = Mathf.Min(bottom, y); break;
                default:
                    top = Mathf.Max(top, y + h / 2f); bottom = Mathf.Min(bottom, y - h / 2f); break;
            }
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            Vector3 lp = c.localPosition;
            Extent(c, offset + new Vector3(lp.x * scale.x, lp.y * scale.y, lp.z * scale.z), scale, ref top, ref bottom);
        }
    }
}
