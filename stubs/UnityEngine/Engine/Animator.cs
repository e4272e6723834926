// Stand-in for the Unity engine (host): an animation controller (nothing is animated).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
