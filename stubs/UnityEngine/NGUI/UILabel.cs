// Stand-in for the NGUI toolkit: UILabel, a text widget. The font is a blank placeholder: a glyph is
// one unit wide (a CJK glyph) or half a unit (others), a line one unit high, a unit being the local scale.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = string.Empty;
    UIFont mFont;
    int mLineWidth;

    /// <summary>The project's own field: extra spacing between glyphs (x) and lines (y), in pixels.</summary>
    public Vector2 m_Gap = Vector2.zero;

    public string text { get { return mText; } set { mText = value ?? string.Empty; } }

    public UIFont font { get { return mFont ?? UIFont.placeholder; } set { mFont = value; } }

    /// <summary>Width in pixels at which lines wrap; 0 means no wrapping.</summary>
    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

    /// <summary>Printed size in units of the local scale: x the widest line, y the number of lines.</summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (mText.Length == 0) return Vector2.one;
            float scaleX = transform.localScale.x;
            float wrap = (mLineWidth > 0 && scaleX > 0f) ? mLineWidth / scaleX : float.MaxValue;
            float widest = 0f, line = 0f;
            int lines = 1;
            string plain = StripColorTags(mText);
            foreach (char ch in plain)
            {
                if (ch == '\n') { widest = Mathf.Max(widest, line); line = 0f; ++lines; continue; }
                float w = ch >= 0x2E80 ? 1f : 0.5f;
                if (line > 0f && line + w > wrap) { widest = Mathf.Max(widest, line); line = 0f; ++lines; }
                line += w;
            }
            widest = Mathf.Max(widest, line);
            return new Vector2(Mathf.Max(widest, 1f), lines);
        }
    }

    /// <summary>Drops NGUI colour tags such as [ff0000] and [-].</summary>
    static string StripColorTags(string s)
    {
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; ++i)
        {
            if (s[i] == '[')
            {
                if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6)) { i += 7; continue; }
            }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; ++i)
            if (!System.Uri.IsHexDigit(s[i])) return false;
        return true;
    }
}
