using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>The present choice for one hero: the hero and its affection.</summary>
public class GivePresentWnd : GeneralWnd<GivePresentWnd>
{
    public UILabel m_HeroName;
    public UILabel m_LikePoint;

    public void SetData(DB_HERO_DATA cHeroDBData)
    {
        _HERODATA_ xmlData = _HERODATA_.GetData(cHeroDBData.uXID);
        m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        DB_HERO_FEELING feeling;
        int iFavorability = xmlData != null && GData.PlayerParams.m_HeroFeelings.TryGetValue(xmlData.uPicid, out feeling) ? feeling.iFavorability : 0;
        m_LikePoint.text = (iFavorability / 10d).ToString("#0.0") + "%";
    }
}
