// Stand-in for the NGUI toolkit: UISprite, a widget showing one sprite of an atlas, with the project's
// icon loaders. Art is a blank placeholder, so loading an icon records its names and calls back at once.
using System;
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    string mSpriteName = string.Empty;
    // null: the atlas the prefab held (a blank placeholder); empty: no atlas; otherwise an atlas name.
    string mAtlasName;
    string mAtlasPath = string.Empty;
    float mFillAmount = 1f;

    public Effect effectStyle = Effect.None;
    public Vector2 effectDistance = Vector2.one;
    /// <summary>The project's own field: the shown height of the picture, in pixels.</summary>
    public float FillHeight;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }

    public UIAtlas atlas
    {
        get { return mAtlasName == null ? UIAtlas.Get(string.Empty) : (mAtlasName.Length == 0 ? null : UIAtlas.Get(mAtlasName)); }
        set { mAtlasName = value == null ? string.Empty : value.name; }
    }

    public string atlasName
    {
        get { return mAtlasName ?? string.Empty; }
        set { mAtlasName = value ?? string.Empty; }
    }

    /// <summary>Resource folder the atlas was loaded from (stand-in record of the icon loaders).</summary>
    public string atlasPath { get { return mAtlasPath; } }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    /// <summary>Slice borders of the sprite (left, bottom, right, top); placeholder art has none.</summary>
    public Vector4 border { get { return Vector4.zero; } }

    /// <summary>Shows sprite <paramref name="pSpriteName"/> of atlas <paramref name="pAtlasName"/> loaded from
    /// <paramref name="pPath"/>. <paramref name="bOption"/>'s meaning is not visible from the callers; there is
    /// no art to load, so it is unused.</summary>
    public void SetIconEx(string pSpriteName, string pAtlasName, string pPath, bool bPixelPerfect = false, bool bOption = false)
    {
        mAtlasPath = pPath ?? string.Empty;
        atlasName = pAtlasName;
        spriteName = pSpriteName;
        if (bPixelPerfect) MakePixelPerfect();
    }

    public void LoadAndSetIconEx(string pSpriteName, string pAtlasName, string pPath, bool bPixelPerfect = false, bool bOption = false)
    {
        SetIconEx(pSpriteName, pAtlasName, pPath, bPixelPerfect, bOption);
    }

    /// <summary>As above, then calls <paramref name="callBack"/> (a method taking one object) with
    /// <paramref name="param"/> once the icon is set.</summary>
    public void LoadAndSetIconEx(string pSpriteName, string pAtlasName, string pPath, Delegate callBack, object param = null, bool bPixelPerfect = false, bool bOption = false)
    {
        SetIconEx(pSpriteName, pAtlasName, pPath, bPixelPerfect, bOption);
        if (callBack != null) callBack.DynamicInvoke(param);
    }

    /// <summary>Shows a sprite of an atlas by name; no atlas name keeps the current atlas.</summary>
    public void LoadAndSetIconExbyAtlas(string pSpriteName, string pAtlasName = null, bool bPixelPerfect = false)
    {
        if (pAtlasName != null) atlasName = pAtlasName;
        spriteName = pSpriteName;
        if (bPixelPerfect) MakePixelPerfect();
    }

    /// <summary>Shows an item icon: sprite <paramref name="pIcon"/> of the item atlas <paramref name="pPath"/>.</summary>
    public void LoadAndSetIconExbyItemIcon(string pIcon, string pPath)
    {
        atlasName = pPath;
        spriteName = pIcon;
    }
}
