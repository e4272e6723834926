using UnityEngine;

/// <summary>Guild workshop panel listing what the guild's techs add; it scales in and out.</summary>
public class GuildWorkShopItemWnd : MonoBehaviour
{
    public TweenScale m_Tween;
    public UILabel m_ContentLabel;

    public void PlayAnim(bool bForward)
    {
        if (bForward)
            gameObject.SetActive(true);
        m_Tween.from = bForward ? Vector3.zero : Vector3.one;
        m_Tween.to = bForward ? Vector3.one : Vector3.zero;
        m_Tween.Reset();
        m_Tween.Play(true);
        if (!bForward)
            gameObject.SetActive(false);
    }
}
