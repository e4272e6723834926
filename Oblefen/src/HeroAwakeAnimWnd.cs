using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>The awakening success show: the old hero's stand picture, then the new hero's name; it closes itself and refreshes the awakening window.</summary>
public class HeroAwakeAnimWnd : GeneralWnd<HeroAwakeAnimWnd>
{
    public UISprite m_HeroStandPic;
    public UISprite m_AwakeBG;
    public UILabel m_HeroName;

    public IEnumerator ShowSuccessAnim(DB_HERO_DATA oldHeroData, DB_HERO_DATA newHeroData)
    {
        _HERODATA_ oldXml = _HERODATA_.GetData(oldHeroData.uXID);
        m_HeroName.text = oldXml != null ? oldXml.pName : string.Empty;
        yield return new WaitForSeconds(1.5f);
        _HERODATA_ newXml = _HERODATA_.GetData(newHeroData.uXID);
        m_HeroName.text = newXml != null ? newXml.pName : string.Empty;
        yield return new WaitForSeconds(1.5f);
        if (HeroRankUpAwakeningWnd.m_Self != null)
        {
            HeroRankUpAwakeningWnd.m_Self.SetData(newHeroData);
        }
        DestroyWnd();
    }
}
