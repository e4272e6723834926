// Stand-in for the NGUI toolkit: UIPanel, the owner of the widgets below it and of their clipping.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    /// <summary>Clip centre (x, y) and size (z, w) in the panel's local space.</summary>
    public Vector4 clipRange = Vector4.zero;
    public Vector2 clipSoftness = new Vector2(40f, 40f);

    bool mCheckVisibility = true;
    bool mChecked = false;
    Vector3 mLastPos;
    Vector4 mLastClip;

    /// <summary>True in a frame in which the panel or its clip window moved (as when it is dragged or
    /// reset), and in its first frame, so its widgets' visibility needs checking again.</summary>
    public bool CheckVisibility { get { return mCheckVisibility; } }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        mCheckVisibility = !mChecked || pos != mLastPos || clipRange != mLastClip;
        mChecked = true;
        mLastPos = pos;
        mLastClip = clipRange;
    }

    /// <summary>Sets the alpha of every widget below the panel, inactive ones included.</summary>
    public void SetAlphaRecursive(float val, bool rebuildList)
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = val;
    }

    /// <summary>Rebuilds the draw calls; nothing is drawn in the stand-in.</summary>
    public void Refresh()
    {
    }
}
