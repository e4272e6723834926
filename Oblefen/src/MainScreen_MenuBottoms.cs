using UnityEngine;

/// <summary>The bottom menu of the main screen; a block lies over it while a battle loads.</summary>
public class MainScreen_MenuBottoms : MonoBehaviour
{
    public GameObject m_Block;

    /// <summary>bBlock covers the buttons so they take no touch; bShow also brings the menu back.</summary>
    public void SetBlock(bool bBlock, bool bShow = false)
    {
        m_Block.SetActive(bBlock);
        if (bShow)
            gameObject.SetActive(true);
    }
}
