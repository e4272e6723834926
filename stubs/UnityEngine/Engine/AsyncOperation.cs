// Stand-in for the Unity engine (host): a background operation; the stand-in's operations finish at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
