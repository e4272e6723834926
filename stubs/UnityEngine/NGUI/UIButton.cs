// Stand-in for the NGUI toolkit: UIButton, a clickable object (clicks reach it through UICamera).
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
