// Stand-in for the Unity engine (host): the ears of the scene (nothing is heard).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
