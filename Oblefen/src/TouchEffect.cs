using UnityEngine;

/// <summary>
/// The touch effect of the start scene, kept in GData.m_TouchEffect.
/// </summary>
public class TouchEffect : MonoBehaviour
{
}
