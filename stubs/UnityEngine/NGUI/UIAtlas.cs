// Stand-in for the NGUI toolkit: UIAtlas. Atlas art is a blank placeholder: an atlas is its name, and
// it holds every sprite name asked of it.
using System.Collections.Generic;

public class UIAtlas
{
    /// <summary>Frames that a placeholder atlas holds for one animation prefix.</summary>
    public const int PlaceholderFrames = 4;

    static Dictionary<string, UIAtlas> mAtlases = new Dictionary<string, UIAtlas>();

    public string name;

    /// <summary>The one placeholder atlas of that name.</summary>
    public static UIAtlas Get(string atlasName)
    {
        UIAtlas atlas;
        if (!mAtlases.TryGetValue(atlasName, out atlas))
        {
            atlas = new UIAtlas { name = atlasName };
            mAtlases.Add(atlasName, atlas);
        }
        return atlas;
    }

    /// <summary>Sprite names starting with the prefix, in name order: prefix00, prefix01, ...</summary>
    public List<string> GetListOfSprites(string prefix)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < PlaceholderFrames; ++i) list.Add(prefix + i.ToString("00"));
        return list;
    }
}
