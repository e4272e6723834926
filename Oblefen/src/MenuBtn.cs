using UnityEngine;

/// <summary>A side button of the main screen; uFlag is the system it stands for.</summary>
public class MenuBtn : MonoBehaviour
{
    public uint uFlag;
}
