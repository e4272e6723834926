// Stand-in for the Unity engine (host): a collision shape (no physics; NGUI reads it for touch areas).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
}
