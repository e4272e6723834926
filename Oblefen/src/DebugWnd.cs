using UnityEngine;

/// <summary>The debug window that GData.g_Debug holds.</summary>
public class DebugWnd : MonoBehaviour
{
}
