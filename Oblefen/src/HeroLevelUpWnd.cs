/*
 * Init binds a hero record and the level-up kind, then calls UpdateValue to show the hero. The
 * button posts a level-up request for the bound hero's unique id with that kind. UpdateValue can
 * be called again to refresh the labels from the player's data.
 */
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>Levels one hero up; m_Type (normal or to the maximum) is kept for the next opening.</summary>
public class HeroLevelUpWnd : GeneralWnd<HeroLevelUpWnd>
{
    public static C2M_LevelUpHero.HeroLeveUpType m_Type = C2M_LevelUpHero.HeroLeveUpType.HLU_Normal;

    public UILabel m_HeroName;
    public UILabel m_Level;
    public UILabel m_Exp;
    public GameObject m_LevelUpBtn;

    public DB_HERO_DATA m_HeroDBData;
    private C2M_LevelUpHero.HeroLeveUpType m_LevelUpType;

    void Start()
    {
        UIEventListener.Get(m_LevelUpBtn).onClick += LevelUp;
    }

    public void Init(DB_HERO_DATA heroDBData, C2M_LevelUpHero.HeroLeveUpType type)
    {
        m_HeroDBData = heroDBData;
        m_LevelUpType = type;
        UpdateValue();
    }

    /// <summary>Takes the hero's current record from the player data and shows its level and experience.</summary>
    public void UpdateValue()
    {
        if (m_HeroDBData == null)
        {
            return;
        }
        // The record is looked up again by unique id, so the labels show the current level and
        // experience. If no record is found, the bound record is kept as it is.
        DB_HERO_DATA hero = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
        if (hero != null)
        {
            m_HeroDBData = hero;
        }
        _HERODATA_ xmlData = _HERODATA_.GetData(m_HeroDBData.uXID);
        m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        m_Level.text = m_HeroDBData.nLevel.ToString();
        m_Exp.text = m_HeroDBData.lExp.ToString();
    }

    private void LevelUp(GameObject go)
    {
        if (m_HeroDBData == null)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_LevelUpHero { lUniqID = m_HeroDBData.lUniqID, cType = m_LevelUpType });
    }
}
