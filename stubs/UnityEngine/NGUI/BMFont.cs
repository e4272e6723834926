// Stand-in for the NGUI toolkit: BMFont, the glyph data of a bitmap font (only its nominal size).
public class BMFont
{
    int mSize = 16;

    /// <summary>Nominal glyph height in pixels.</summary>
    public int charSize { get { return mSize; } set { mSize = value; } }
}
