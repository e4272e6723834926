// Stand-in for the Unity engine (host): a screen size.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }
}
