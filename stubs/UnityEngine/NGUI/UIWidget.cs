// Stand-in for the NGUI toolkit: UIWidget, the base of every drawn widget (colour, alpha, pivot).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    /// <summary>Size in units of the local scale; a plain widget covers one unit.</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Snaps the position to whole pixels. The art is a blank placeholder with no pixel
    /// size of its own, so the scale (which NGUI would set to the art's size) is kept.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }
}
