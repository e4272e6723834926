/*
 * Shows a hero as an animated map sprite, with an optional shadow, surprise mark and sweat mark.
 * The public setters resolve a ProtoHero and hand it to the private SetHero. That method loads the
 * first wait frame, points the animation at the hero's frames, and resets action and facing. The
 * three marks are child objects built on first show and only toggled after that.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class MapHeroObj: MonoBehaviour
{
    public enum HERO_Action
    {
        TYPE_WAIT = 0,
        TYPE_RUN,
        TYPE_ATTACK,
        TYPE_HURT,
        TYPE_CAST,
    }

    public enum HERO_Faceto
    {
        FACETO_LEFT = 0,
        FACETO_RIGHT,
    }

    public UISpriteAnimation m_UIAni;
    private bool    bShowShadow = false;
    private bool    bShowAmaze  = false;
    private bool    bShowSweat  = false;
    private GameObject ShadowObj = null;
    private GameObject AmazeObj  = null;
    private GameObject SweatObj  = null;

    public DB_HERO_DATA m_dbHeroData;
    public ProtoHero m_Hero;
    private HERO_Action m_nHeroAction   = HERO_Action.TYPE_WAIT;
    private HERO_Faceto m_nHeroFaceto   = HERO_Faceto.FACETO_LEFT;

    public void SetHero( DB_HERO_DATA dbHeroData, ProtoHero pHeroData = null, bool bSetParticle = true )
    {
        if ( dbHeroData == null )
            return;
        
        m_dbHeroData = dbHeroData;

        ProtoHero hero;
        // Without a given ProtoHero, a level-1 hero is built from the XID of the player's own hero
        // with this unique ID.
        if ( pHeroData == null )
        {
            hero = new ProtoHero( GData.PlayerParams.m_HeroDatas[m_dbHeroData.lUniqID].uXID, 1, 0 );
        }
        else
        {
            hero = pHeroData;
        }

        SetHero( hero, bSetParticle );

        ShowShadow( true );
    }

    public void SetPvPHero( DB_HERO_DATA dbHeroData, bool bSetParticle = true )
    {
        if ( dbHeroData == null )
            return;
        
        m_dbHeroData = dbHeroData;

        // Uses the record's own XID, so heroes outside the player's collection can be shown.
        ProtoHero hero = new ProtoHero( dbHeroData.uXID, 1, 0 );

        SetHero( hero, bSetParticle );

        ShowShadow( true );
    }

    /// <summary>
    /// Does nothing until SetHero or SetPvPHero has stored a record. It swaps the displayed hero
    /// without particles and keeps the animation hidden unless bShow is true.
    /// </summary>
    public void SetFakeHero( ProtoHero aHero, bool bShow = false )
    {
        if ( m_dbHeroData == null )
            return;

        SetHero( aHero, false, bShow );
    }

    private void SetHero( ProtoHero aHero, bool bSetParticle, bool bShow = false )
    {
        m_Hero = aHero;
        if ( m_Hero != null )
        {
            // bShow defaults to false, and the public SetHero and SetPvPHero do not pass it, so
            // calls through them leave the animation object inactive.
            m_UIAni.gameObject.SetActive( bShow );
            // The first wait frame is the picture ID plus "w-00", and the atlas is named after the
            // picture path. AfterSetIcon runs once the load finishes.
            m_UIAni.targetSprite.LoadAndSetIconEx( m_Hero.GroupData.uSDPicID + "w-00", 
                                                   m_Hero.GroupData.pPicPath, 
                                                   "ResDATA/MERC_PIC/" + m_Hero.GroupData.pPicPath + "/", 
                                                   AfterSetIcon,
                                                   null,
                                                   true, true );
            m_UIAni.namePrefix      = m_Hero.GroupData.uSDPicID + "w-";
            m_UIAni.framesPerSecond = 8;
            m_UIAni.loop            = true;
            // SetFaceto flips only when the stored facing differs, so a hero last turned right is
            // mirrored back to left here.
            SetAction( MapHeroObj.HERO_Action.TYPE_WAIT );
            SetFaceto( MapHeroObj.HERO_Faceto.FACETO_LEFT );

            if ( bSetParticle == true )
            {
                // The particle is parented next to the sprite and placed 20 units below it.
                MainScreen.self.SetHeroParticle( aHero.XmlData, m_UIAni.targetSprite.transform.parent, m_UIAni.targetSprite.transform.localPosition - new Vector3(0.0f, 20.0f, 0.0f) );
            }
        }
    }

    private void SetShadow()
    {
        if ( ShadowObj == null && m_Hero != null)
        {
            ShadowObj = new GameObject( "ShadowObj" );
            ShadowObj.transform.parent = this.transform;
            ShadowObj.transform.localEulerAngles = Vector3.zero;

            UISprite _ShadowSp = ShadowObj.AddComponent<UISprite>();
            _ShadowSp.LoadAndSetIconExbyAtlas( "UnitShadow", "ui04", true );

            // The shadow sits at the hero group's vertical offset, at z 1, scaled to 1.3 times its
            // size.
            ShadowObj.transform.localPosition = new Vector3( 0, m_Hero.GroupData.nOffsetY, 1.0f );
            ShadowObj.transform.localScale   *= 1.3f;
        }
    }

    private void SetAmaze()
    {
        if ( AmazeObj == null && m_Hero != null)
        {
            AmazeObj = new GameObject( "AmazeObj" );
            AmazeObj.transform.parent = this.transform;
            AmazeObj.transform.localEulerAngles = Vector3.zero;
            UISprite _AmazeSp = AmazeObj.AddComponent<UISprite>();
            _AmazeSp.LoadAndSetIconExbyAtlas( "amaze_0", "ui14", true );
            _AmazeSp.transform.localPosition = new Vector3( -75, 70, -10 );
            _AmazeSp.MakePixelPerfect();
            // Fades alpha linearly to 0 over half a second and loops, so the mark blinks.
            TweenAlpha _AmazeTwAlp = AmazeObj.AddComponent<TweenAlpha>();
            _AmazeTwAlp.method    = UITweener.Method.Linear;
            _AmazeTwAlp.style     = UITweener.Style.Loop;
            _AmazeTwAlp.to        = 0.0f;
            _AmazeTwAlp.duration  = 0.5f;
            _AmazeTwAlp.Play( true );
        }
    }

    private void SetSweat()
    {
        if ( SweatObj == null && m_Hero != null)
        {
            SweatObj = new GameObject( "SweatObj" );
            SweatObj.transform.parent = this.transform;
            SweatObj.transform.localEulerAngles = Vector3.zero;
            SweatObj.transform.localPosition = new Vector3( 90, 65, -10 );

            UISprite _SweatSp = SweatObj.AddComponent<UISprite>();
            _SweatSp.LoadAndSetIconExbyAtlas( "sweat_0", "ui14", true );
            _SweatSp.MakePixelPerfect();

            UISpriteAnimation _SweatAnim = SweatObj.AddComponent<UISpriteAnimation>();
            _SweatAnim.namePrefix       = "sweat_";
            _SweatAnim.framesPerSecond  = 4;
            _SweatAnim.loop             = true;
        }
    }

    /// <summary>
    /// The parameterless overloads toggle the current visibility.
    /// </summary>
    public void ShowShadow()
    {
        ShowShadow( !bShowShadow );
    }

    /// <summary>
    /// SetShadow creates nothing while m_Hero is null, so a hero must be set first or ShadowObj is
    /// still null at SetActive. The same holds for the amaze and sweat marks.
    /// </summary>
    public void ShowShadow( bool bOpen )
    {
        if ( ShadowObj == null )
        {
            SetShadow();
        }
        
        bShowShadow = bOpen;
        ShadowObj.SetActive( bShowShadow );
    }

    public void ShowAmaze()
    {
        ShowAmaze( !bShowAmaze );
    }

    public void ShowAmaze( bool bOpen )
    {
        if ( AmazeObj == null )
        {
            SetAmaze();
        }

        bShowAmaze = bOpen;
        AmazeObj.SetActive( bShowAmaze );
    }

    public void ShowSweat()
    {
        ShowSweat( !bShowSweat );
    }

    public void ShowSweat( bool bOpen )
    {
        if ( SweatObj == null )
        {
            SetSweat();
        }

        bShowSweat = bOpen;
        SweatObj.SetActive( bShowSweat );
     }

    private void AfterSetIcon( object obj )
    {
        // AddWidgetCollider sizes a collider to the object's widgets, which is why it runs after
        // the icon has loaded.
        NGUITools.AddWidgetCollider( this.gameObject );
    }

    /// <summary>
    /// Hides and stops the animation; the shadow and marks are left as they are.
    /// </summary>
    public void SetEmpty()
    {
        m_UIAni.gameObject.SetActive( false );
        m_UIAni.enabled = false;
    }

    /// <summary>
    /// Builds the frame prefix from the picture ID, one letter per action and an optional frame
    /// filter. For example, picture ID 123 with TYPE_RUN and sPicNum "0" gives "123r-0". Unknown
    /// values fall back to wait, and nothing changes while no hero is set.
    /// </summary>
    public void SetAction( HERO_Action nType, string sPicNum = "" )
    {
        if ( m_Hero != null )
        {
            string sPrefix = m_Hero.GroupData.uSDPicID.ToString();
            m_nHeroAction = nType;
            switch( nType )
            {
                case HERO_Action.TYPE_WAIT:     sPrefix += "w-";  break;
                case HERO_Action.TYPE_RUN:      sPrefix += "r-";  break;
                case HERO_Action.TYPE_ATTACK:   sPrefix += "a-";  break;
                case HERO_Action.TYPE_HURT:     sPrefix += "h-";  break;
                case HERO_Action.TYPE_CAST:     sPrefix += "c-";  break;
                default:                        sPrefix += "w-";  break;
            }
            sPrefix += sPicNum;

            m_UIAni.namePrefix = sPrefix;
            m_UIAni.targetSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Mirrors by negating the x scale rather than setting it, so m_nHeroFaceto must match the
    /// actual scale sign. Any other change to that sign breaks the pairing.
    /// </summary>
    public void SetFaceto( HERO_Faceto nFaceto = HERO_Faceto.FACETO_LEFT )
    {
        if ( m_nHeroFaceto != nFaceto )
        {
            m_nHeroFaceto = nFaceto;
            Vector3 vec3Scale = this.gameObject.transform.localScale;
            vec3Scale.x *= -1;
            this.gameObject.transform.localScale = vec3Scale;
        }
    }
 }
