// Stand-in for the NGUI toolkit: UIDraggablePanel, a clipped panel whose contents scroll. Nothing is
// dragged in the stand-in; ResetPosition scrolls back to where the panel started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    /// <summary>Axes along which the contents may be dragged (1 = free, 0 = locked).</summary>
    public Vector3 scale = Vector3.one;

    UIPanel mPanel;
    bool mStartKept = false;
    Vector3 mStartPos;
    Vector2 mStartClip;

    /// <summary>The panel beside it (NGUI's RequireComponent puts one there).</summary>
    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>(); return mPanel; } }

    void Start()
    {
        KeepStart();
    }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPos = transform.localPosition;
        if (panel != null) mStartClip = new Vector2(panel.clipRange.x, panel.clipRange.y);
    }

    /// <summary>Moves the panel and its clip window back to their starting place (a drag moves the
    /// one opposite to the other).</summary>
    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPos;
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            panel.clipRange = new Vector4(mStartClip.x, mStartClip.y, cr.z, cr.w);
        }
    }
}
