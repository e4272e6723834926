// Stand-in for the Unity engine (host): a camera (nothing is rendered; its settings are kept).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }
}
