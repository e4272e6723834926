using UnityEngine;

/// <summary>The title bar of the main screen (its labels are MainScreen's own fields).</summary>
public class MainScreen_MenuTitle : MonoBehaviour
{
}
