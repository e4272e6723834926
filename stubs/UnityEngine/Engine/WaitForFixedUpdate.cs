// Stand-in for the Unity engine (host): a coroutine waits until after the next FixedUpdate.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
