// Stand-in for the NGUI toolkit: UIFont. The art is a blank placeholder, so a font is only its glyph data.
public class UIFont
{
    static UIFont mPlaceholder;

    BMFont mFont = new BMFont();

    public BMFont bmFont { get { return mFont; } }

    /// <summary>The blank font a label uses when none is set (the prefab's font is not built).</summary>
    public static UIFont placeholder { get { return mPlaceholder ?? (mPlaceholder = new UIFont()); } }
}
