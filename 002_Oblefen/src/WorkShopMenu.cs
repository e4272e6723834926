using UnityEngine;

/// <summary>
/// A menu opened on the workshop screen; cancel closes it.
/// </summary>
public class WorkShopMenu : MonoBehaviour
{
    public void OnClickCancel(GameObject obj)
    {
        Destroy(gameObject);
    }
}
