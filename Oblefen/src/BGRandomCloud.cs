using UnityEngine;

/// <summary>
/// A cloud drifting across the battle background: m_CloudSP moves left at m_fSpeed and comes back
/// in at the right edge at a random height.
/// </summary>
public class BGRandomCloud : MonoBehaviour
{
    public UISprite m_CloudSP;
    public float m_fSpeed = 20f;
    public float m_fHalfWidth = 700f;
    public float m_fHalfHeight = 300f;

    void Update()
    {
        Vector3 pos = m_CloudSP.transform.localPosition;
        pos.x -= m_fSpeed * Time.deltaTime;
        if (pos.x < -m_fHalfWidth)
        {
            pos.x = m_fHalfWidth;
            pos.y = Random.Range(-m_fHalfHeight, m_fHalfHeight);
        }
        m_CloudSP.transform.localPosition = pos;
    }
}
