// Stand-in for the NGUI toolkit: TweenAlpha, a tween of the alpha of the object's widget, or else of
// every widget below the object's panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = from * (1f - factor) + to * factor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) { widget.alpha = a; return; }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.SetAlphaRecursive(a, false);
    }
}
