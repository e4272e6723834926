/*
 * Drives one hero slot of a PvP team editor. UpdateData fills the name, level, HP, SP and cost
 * labels and the face, rank and attribute sprites from a hero record. Init and Reset return the
 * slot to its empty look. The stored record backs GetHeroUID and GetHeroXID, which return 0 once
 * no record is held.
 */
using TELRELIN;
using TELRELIN.GameData;
using Oblefen.Tasks;
using UnityEngine;

public class EditPvPTeamObj : MonoBehaviour
{
    public UISprite m_HeroFace;
    public UISprite m_HeroCase;
    public UISprite m_HeroRank;
    public UISprite m_Bg;
    public UILabel  m_HeroName;
    public UILabel  m_HeroLevel;
    public UILabel  m_HeroHP;
    public UILabel  m_HeroSP;
    public UILabel  m_CostValue;
    public UISprite m_HPSprite;
    public UISprite m_SPSprite;

    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA m_HeroDBData = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA();

    /// <summary>
    /// Blanks every label and sprite except the background and shows a zero cost. The HP and SP
    /// caption sprites are chosen per country, and the CH and TI builds use the same atlas.
    /// </summary>
    private void Init()
    {
        m_HeroCase.spriteName = string.Empty;
        m_HeroRank.spriteName = string.Empty;
        m_Bg.spriteName       = "BattleUnitBg";

        m_HeroFace.atlas = null;
        m_HeroName.text  = string.Empty;
        m_HeroLevel.text = string.Empty;
        m_HeroHP.text    = string.Empty;
        m_HeroSP.text    = string.Empty;
        m_CostValue.text = _STRINGDATA_.GetString(178) + ":0";

        if ( GData.CheckCountry_CH() )
        {
            m_HPSprite.LoadAndSetIconExbyAtlas( "BattleHP_cn", "uiWordForCH", true );
            m_SPSprite.LoadAndSetIconExbyAtlas( "BattleSP_cn", "uiWordForCH", true );
        }
        else if ( GData.CheckCountry_TI() )
        {
            m_HPSprite.LoadAndSetIconExbyAtlas( "BattleHP_cn", "uiWordForCH", true );
            m_SPSprite.LoadAndSetIconExbyAtlas( "BattleSP_cn", "uiWordForCH", true );
        }
        else
        {
            m_HPSprite.LoadAndSetIconExbyAtlas( "BattleHP", "ui04", true );
            m_SPSprite.LoadAndSetIconExbyAtlas( "BattleSP", "ui04", true );
        }

    }

    /// <summary>
    /// Unlike Init alone, this also drops the record, so both ID getters report 0.
    /// </summary>
    public void Reset()
    {
        Init();
        m_HeroDBData = null;
    }

    public long GetHeroUID()
    {
        return (m_HeroDBData != null) ? m_HeroDBData.lUniqID : 0;
    }

    public uint GetHeroXID()
    {
        return (m_HeroDBData != null) ? m_HeroDBData.uXID : 0;
    }

    public void UpdateData( TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA heroDBData )
    {
        m_HeroDBData = heroDBData;
        // A null record or a level of 0 shows the empty slot. A level-0 record is still kept, so
        // GetHeroUID and GetHeroXID return its IDs rather than 0.
        if ( m_HeroDBData == null || m_HeroDBData.nLevel == 0 )
        {
            Init();
            return;
        }

        TELRELIN.GameData.ProtoHero heroData = new TELRELIN.GameData.ProtoHero( heroDBData );

        m_HeroName.text  = heroData.XmlData.pName;
        m_HeroLevel.text = _STRINGDATA_.GetString( 177 ) + heroData.nLevel.ToString();
        // HP is shown as full, max over max (for example 350/350), and SP is always 0/0.
        m_HeroHP.text    = heroData.nHPMax + "/" + heroData.nHPMax;
        m_HeroSP.text    = 0 + "/" + 0;
        m_CostValue.text = _STRINGDATA_.GetString( 178 ) + ":" + heroData.XmlData.uCost;

        m_HeroFace.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
        m_HeroFace.LoadAndSetIconEx( heroData.XmlData.uPicid.ToString(), "ball_1", "ResDATA/MERC_BALL/", true );
        m_HeroCase.spriteName = TransData.AttribBallName( heroData.XmlData.cAttrib );
        // The rank sprite name depends on both the rank and the country string.
        m_HeroRank.spriteName = _HERODATA_.GetPicName( heroData.XmlData.cRank, GData.GetCountryString() );
        m_Bg.spriteName       = "BattleUnitBg";
    }
}
