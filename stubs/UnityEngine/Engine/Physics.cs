// Stand-in for the Unity engine (host): physics settings (no physics runs; the calls are accepted).
namespace UnityEngine
{
    public static class Physics
    {
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }
}
