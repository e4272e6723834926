using UnityEngine;

/// <summary>Pop-up menu of the social screen; the back key closes and destroys the open one.</summary>
public class SocialMenuWnd : MonoBehaviour
{
    public static SocialMenuWnd self;

    void Awake()
    {
        self = this;
    }

    void OnDestroy()
    {
        if (self == this)
            self = null;
    }

    public void CloseAndDestroyWnd()
    {
        Destroy(gameObject);
    }
}
