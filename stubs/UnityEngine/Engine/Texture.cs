// Stand-in for the Unity engine (host): an image; the stand-in's images are blank placeholders.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
