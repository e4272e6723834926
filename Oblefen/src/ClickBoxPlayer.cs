using UnityEngine;

/// <summary>
/// The touch box of a tutorial step: a click on it (or CallBack from code) runs the step's
/// callback once.
/// </summary>
public class ClickBoxPlayer : MonoBehaviour
{
    public delegate void ClickBack();

    public ClickBack m_ClickBack;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClick;
    }

    void OnClick(GameObject go)
    {
        CallBack();
    }

    public void CallBack()
    {
        ClickBack back = m_ClickBack;
        m_ClickBack = null;
        if (back != null)
            back();
    }
}
