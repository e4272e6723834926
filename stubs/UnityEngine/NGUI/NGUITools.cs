// Stand-in for the NGUI toolkit: NGUITools, helper functions.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Activates or deactivates the object as NGUI does under Unity 4: activating also activates
    /// the children (recursively, by the same rule) when none of them is active; deactivating turns off
    /// only the object itself.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; ++i)
            Activate(t.GetChild(i));
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>Gives the object a box collider (the one it has, or a new one) so that it can be touched.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider bc = go.GetComponent<BoxCollider>();
        if (bc == null) bc = go.AddComponent<BoxCollider>();
        return bc;
    }
}
