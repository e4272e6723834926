// Stand-in for the Unity engine (host): a sound (a silent placeholder).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
