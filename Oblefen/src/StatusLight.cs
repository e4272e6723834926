using UnityEngine;

/// <summary>
/// One reinforcement light of an equipment figure: lit while its index is below the figure's
/// current reinforcement count.
/// </summary>
public class StatusLight : MonoBehaviour
{
    public GameObject m_LightOn;

    public static StatusLight Create(Transform parent, uint value, uint index)
    {
        StatusLight light = GData.dataLoadManager.LoadObject("StatusLight", "ResGUI/EquipWnd/").GetComponent<StatusLight>();
        light.transform.parent = parent;
        light.transform.localPosition = Vector3.zero;
        light.name = index.ToString();
        NGUITools.SetActive(light.gameObject, true);
        light.m_LightOn.SetActive(index < value);
        return light;
    }
}
