// Stand-in for the NGUI toolkit: TweenColor, a tween of the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, factor);
    }
}
