// Stand-in for the NGUI toolkit: UIImageButton, a button that shows one sprite name per state.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    UISprite mTarget;
    public string normalSprite = string.Empty;
    public string hoverSprite = string.Empty;
    public string pressedSprite = string.Empty;

    /// <summary>The sprite showing the state; by default the first sprite on or below the button
    /// (added if there is none, as the prefab would have held one).</summary>
    public UISprite target
    {
        get
        {
            if (mTarget == null) mTarget = GetComponentInChildren<UISprite>();
            if (mTarget == null) mTarget = gameObject.AddComponent<UISprite>();
            return mTarget;
        }
        set { mTarget = value; }
    }

    void OnPress(bool pressed)
    {
        string name = pressed ? pressedSprite : normalSprite;
        if (!string.IsNullOrEmpty(name)) target.spriteName = name;
    }
}
