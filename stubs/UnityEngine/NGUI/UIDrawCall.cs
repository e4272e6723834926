// Stand-in for the NGUI toolkit: UIDrawCall, here only its Clipping modes (nothing is drawn).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
