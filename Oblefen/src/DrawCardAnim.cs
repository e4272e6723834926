using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Shows the heroes a draw or purchase gave, one at a time. Each click on the screen shows the
/// next hero; after the last one the window closes and tells its owner through the callback.
/// </summary>
public class DrawCardAnim : MonoBehaviour
{
    public delegate void DisableAnimWndFunc();

    /// <summary>The animation now playing, or null.</summary>
    public static DrawCardAnim self;

    public UISprite m_HeroFace;
    public UISprite m_Rank;
    public UILabel m_HeroName;
    public GameObject m_NextBtn;

    DB_HERO_DATA[] m_HeroDatas;
    int m_nIndex;
    DisableAnimWndFunc m_DisableAnimWndFunc;

    void Start()
    {
        UIEventListener.Get(m_NextBtn).onClick = NextHero;
    }

    public static DrawCardAnim Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA[] heroDBData, DisableAnimWndFunc disableFunc)
    {
        DrawCardAnim anim = GData.dataLoadManager.LoadObject("DrawCardAnim", "ResGUI/ShopWnd/").GetComponent<DrawCardAnim>();
        anim.transform.parent = parentTrans;
        anim.transform.localPosition = localPos;
        anim.m_HeroDatas = heroDBData;
        anim.m_DisableAnimWndFunc = disableFunc;
        anim.m_nIndex = -1;
        self = anim;
        NGUITools.SetActive(anim.gameObject, true);
        anim.NextHero(null);
        return anim;
    }

    void NextHero(GameObject go)
    {
        m_nIndex++;
        if (m_nIndex >= m_HeroDatas.Length)
        {
            Destroy(gameObject);
            if (m_DisableAnimWndFunc != null)
                m_DisableAnimWndFunc();
            return;
        }
        _HERODATA_ heroData = _HERODATA_.GetData(m_HeroDatas[m_nIndex].uXID);
        if (heroData == null)
        {
            NextHero(null);
            return;
        }
        m_HeroFace.SetIconEx(heroData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, true);
        m_Rank.spriteName = _HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString());
        m_HeroName.text = heroData.pName;
    }

    void OnDestroy()
    {
        if (self == this)
            self = null;
    }
}
