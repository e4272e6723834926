// Stand-in for the NGUI toolkit: SpringPanel, the spring that NGUI adds to a panel after a drag. Nothing
// is dragged in the stand-in, so it never moves anything.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
