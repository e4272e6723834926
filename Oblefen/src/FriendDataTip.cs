/*
 * Create loads the tip hidden under a parent. One SetData fills it from a friend record with the
 * friend's name, and the other fills it from a bare hero record with the name blanked. Both go
 * through ShowHero, which reads the hero's figures through ProtoHero, sets the player row by
 * m_infotype and then shows the tip. The close button only hides the tip, so the same tip can be
 * filled again.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Tip showing a friend's hero: the player row (friend's name) only with INFOTYPE.PLAYER, then the
/// hero's name, level and figures. NoShowBtn hides the friend buttons.
/// </summary>
public class FriendDataTip : MonoBehaviour
{
    public enum INFOTYPE
    {
        PLAYER,
        HERO,
    }

    public INFOTYPE m_infotype = INFOTYPE.PLAYER;
    public GameObject m_PlayerInfo;
    public UILabel m_FriendName;
    public UILabel m_HeroName;
    public UILabel m_HeroLevel;
    public UILabel m_HeroHP;
    public UILabel m_HeroATK;
    public UILabel m_HeroDEF;
    public GameObject m_BtnArea;
    public GameObject m_CloseBtn;

    public static FriendDataTip Create(Transform parent, Vector3 localPos)
    {
        FriendDataTip tip = GData.dataLoadManager.LoadObject("FriendDataTip", "ResGUI/FriendWnd/").GetComponent<FriendDataTip>();
        tip.transform.parent = parent;
        tip.transform.localPosition = localPos;
        // The tip starts hidden and appears only when ShowHero runs.
        tip.gameObject.SetActive(false);
        return tip;
    }

    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = CloseFriendDataTip;
    }

    public void SetData(CLIENT_FRIEND_DATA FriendData)
    {
        m_FriendName.text = FriendData.pFriendName;
        ShowHero(FriendData.friendDbHeroData);
    }

    public void SetData(DB_HERO_DATA HeroDBData)
    {
        m_FriendName.text = string.Empty;
        ShowHero(HeroDBData);
    }

    void ShowHero(DB_HERO_DATA HeroDBData)
    {
        // ProtoHero gives the name row, level, max HP, attack and defence for the stored hero
        // record.
        ProtoHero hero = new ProtoHero(HeroDBData);
        // With INFOTYPE.HERO the player row stays hidden, even after a friend record.
        m_PlayerInfo.SetActive(m_infotype == INFOTYPE.PLAYER);
        m_HeroName.text = hero.XmlData != null ? hero.XmlData.pName : string.Empty;
        // String 177 is put before the level number.
        m_HeroLevel.text = _STRINGDATA_.GetString(177) + hero.nLevel;
        m_HeroHP.text = hero.nHPMax.ToString();
        m_HeroATK.text = hero.nATK.ToString();
        m_HeroDEF.text = hero.nDEF.ToString();
        gameObject.SetActive(true);
    }

    public void NoShowBtn()
    {
        // Nothing in the tip turns the button area back on, so this lasts for the tip's life.
        m_BtnArea.SetActive(false);
    }

    public void CloseFriendDataTip(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
