// Stand-in for the Unity engine (host): a 2D image (a blank placeholder of the given size).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
