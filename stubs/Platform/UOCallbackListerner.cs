// Stand-in for the UO channel SDK's callback receiver. The stand-in SDK sends nothing to it.
public class UOCallbackListerner : UnityEngine.MonoBehaviour
{
}
