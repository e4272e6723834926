// Stand-in for the Unity engine (host): base of the objects a coroutine yields to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
