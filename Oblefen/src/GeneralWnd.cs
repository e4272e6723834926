using UnityEngine;

/// <summary>
/// Base of the windows that keep their one shared instance in m_Self. Create loads the window
/// under the main panel; the caller then places it and shows it.
/// </summary>
public class GeneralWnd<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T m_Self;

    /// <summary>
    /// With bDestroyOld a live instance is destroyed and a new one loaded; without it a live
    /// instance is reused as it is.
    /// </summary>
    public static T Create(string name, string path, bool bDestroyOld = true)
    {
        if (m_Self != null)
        {
            if (!bDestroyOld)
            {
                return m_Self;
            }
            DestroyWnd();
        }
        GameObject obj = GData.dataLoadManager.LoadObject(name, path);
        obj.transform.parent = GData.m_MainPanel.transform;
        m_Self = obj.GetComponent<T>();
        return m_Self;
    }

    /// <summary>A window loaded from its prefab rather than through Create is the shared one too.</summary>
    void Awake()
    {
        m_Self = this as T;
    }

    public static void DestroyWnd()
    {
        if (m_Self != null)
        {
            Destroy(m_Self.gameObject);
        }
        m_Self = null;
    }
}
