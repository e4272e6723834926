/*
 * Shows one hero from an appoint box as a clickable ball in a scrolling list. Create loads the
 * prefab under a parent. It stores the layout position in m_Center, along with the hero record and
 * the click callback. Clone instead adds another component to the source ball's game object and
 * reuses its widget references. Neither fills the widgets: the owning list calls UpdateData once
 * the ball comes into view. UpdateData also routes the button click through ClickHeroObj to the
 * stored callback.
 */
using GameData = TELRELIN.GameData;
using UnityEngine;

public class AppointHeroBoxBall : GeneralWnd<AppointHeroBoxBall>
{
    public delegate void ClickHero(AppointHeroBoxBall appointHeroBoxBall);

    public UISprite m_Rank;

    public UISprite m_Face;

    public UISprite m_Mask;

    public UISprite m_HeroHpBar;

    public UISprite m_Star;

    public UILabel m_HeroLv;
    public GameObject m_HeroBallBtn;
    /// <summary>
    /// Layout position given at creation; the owner tests it against the clipped view and moves the
    /// transform back to it while the ball is enabled.
    /// </summary>
    public Vector3 m_Center;
    GameData._HERODATA_ m_HeroData = null;

    public GameData._HERODATA_ m_HeroDBData = null;
    public AppointHeroBoxBall.ClickHero m_ClickHero;

    // Use this for initialization
    void Start()
    {
    }

    public static AppointHeroBoxBall Create(Transform parentTrans, Vector3 localPos, GameData._HERODATA_ heroDBData, AppointHeroBoxBall.ClickHero clickHero)
    {
        AppointHeroBoxBall wnd = GData.dataLoadManager.LoadObject("AppointHeroBoxBall", "ResGUI/ItemWnd/").GetComponent<AppointHeroBoxBall>();
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        NGUITools.SetActive(wnd.gameObject, true);

        wnd.m_Center = localPos;
        wnd.m_HeroDBData = heroDBData;
        wnd.m_ClickHero = clickHero;
        return wnd;
    }

    public static AppointHeroBoxBall Clone(AppointHeroBoxBall src, Vector3 localPos, GameData._HERODATA_ heroDBData, AppointHeroBoxBall.ClickHero clickHero)
    {
        // The new component sits on the source's own game object, so it shares the source's
        // widgets and transform. Whichever of them runs UpdateData last decides what those widgets
        // show and which component the button reports.
        AppointHeroBoxBall wnd = src.gameObject.AddComponent<AppointHeroBoxBall>();
        wnd.m_Rank = src.m_Rank;
        wnd.m_Face = src.m_Face;
        wnd.m_Mask = src.m_Mask;
        wnd.m_HeroHpBar = src.m_HeroHpBar;
        wnd.m_HeroLv = src.m_HeroLv;
        wnd.m_Star = src.m_Star;
        wnd.m_HeroBallBtn = src.m_HeroBallBtn;

        wnd.m_HeroDBData = heroDBData;
        wnd.m_Center = localPos;
        wnd.m_ClickHero = clickHero;
        return wnd;
    }

    public void UpdateData()
    {
        // The level label is set from string table entry 8804 and not from any field of the hero
        // record.
        m_HeroLv.text = GameData._STRINGDATA_.GetString(8804);

        m_Face.SetIconEx(m_HeroDBData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", false, true);
        m_Rank.spriteName = GameData._HERODATA_.GetPicName(m_HeroDBData.cRank, GData.GetCountryString());
        m_Mask.spriteName = GameData.TransData.AttribBallName(m_HeroDBData.cAttrib);
        // The star sprite name is built from the rank, so cRank 3 gives "stars_s3".
        // MakePixelPerfect then resizes the sprite to fit that image.
        m_Star.spriteName = "stars_s" + m_HeroDBData.cRank;
        m_Star.MakePixelPerfect();

        // Plain assignment replaces any earlier handler, so repeated UpdateData calls do not stack
        // click handlers.
        UIEventListener.Get(m_HeroBallBtn.gameObject).onClick = ClickHeroObj;
    }

    void ClickHeroObj(GameObject obj)
    {
        // With no callback the click is ignored.
        if (m_ClickHero != null)
            m_ClickHero(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
