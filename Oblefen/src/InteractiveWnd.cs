/*
 * Create builds the window through GeneralWnd, parents it, binds the hero and shows it; the later
 * handlers act on the hero bound then. Talk needs interactions left: with none, it falls back to
 * the affection window's buy offer, and otherwise it posts a PrincessMaker request.
 * OpenDialogBoxForMoMoHead takes the reply, refreshes the count and opens the talk box. The
 * present and story buttons pass the bound hero to the main screen.
 */
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>Interaction with one hero: talk to it (action 7), give it a present, or review its favour stories.</summary>
public class InteractiveWnd : GeneralWnd<InteractiveWnd>
{
    /// <summary>The PrincessMaker action that the talk button sends; its reply opens the talk box here.</summary>
    const byte ACTION_TALK = 7;

    public UILabel m_ProduceTime;
    public UILabel m_HeroName;
    public GameObject m_HeroObj;
    public GameObject m_TalkBtn;
    public GameObject m_GiftBtn;
    public GameObject m_StoryBtn;

    private DB_HERO_DATA m_HeroDBData;

    void Start()
    {
        UIEventListener.Get(m_TalkBtn).onClick += Talk;
        UIEventListener.Get(m_GiftBtn).onClick += OpenGivePresent;
        UIEventListener.Get(m_StoryBtn).onClick += OpenStoryReview;
    }

    public static InteractiveWnd Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData)
    {
        // After the GeneralWnd call, m_Self is used as the new window.
        Create("InteractiveWnd", "ResGUI/HeroWnd/");
        m_Self.transform.parent = parentTrans;
        m_Self.transform.localPosition = localPos;
        NGUITools.SetActive(m_Self.gameObject, true);
        m_Self.SetInteractiveHero(heroDBData, true);
        m_Self.ObjShow(true);
        return m_Self;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // The label is a table string followed by the number of interactions the player has
            // left, refreshed on every opening.
            m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>Shows or hides the hero; a null hero keeps the one already bound.</summary>
    public void SetInteractiveHero(DB_HERO_DATA heroDBData, bool bShow)
    {
        if (heroDBData != null)
        {
            m_HeroDBData = heroDBData;
            _HERODATA_ xmlData = _HERODATA_.GetData(heroDBData.uXID);
            m_HeroName.text = xmlData != null ? xmlData.pName : string.Empty;
        }
        m_HeroObj.SetActive(bShow);
    }

    public void OpenDialogBoxForMoMoHead(M2C_PrincessMaker msg)
    {
        // Refreshes the same count label as ObjShow before the talk box opens.
        m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
        MainScreen.self.OpenTalkWndByMoMoHead(m_HeroDBData.uXID);
    }

    public void OpenDialogBoxForGift()
    {
        MainScreen.self.OpenTalkWndByGift(m_HeroDBData.uXID, 0);
    }

    /// <summary>The same offer to buy interactions as the affection window makes.</summary>
    public void SetBuyInteractive()
    {
        // When the affection window is not open, nothing is offered.
        if (PrincessWnd.m_Self != null)
        {
            PrincessWnd.m_Self.SetBuyInteractive();
        }
    }

    private void Talk(GameObject go)
    {
        // With zero or fewer interactions left, the click shows the buy offer instead of posting a
        // request.
        if (GData.PlayerParams.GetInteractive() <= 0)
        {
            SetBuyInteractive();
            return;
        }
        _HERODATA_ xmlData = _HERODATA_.GetData(m_HeroDBData.uXID);
        // The request carries the hero's picture id from its table entry, not its table id.
        NetworkTask.PostPacket(new C2M_PrincessMaker { bAction = ACTION_TALK, uXID = xmlData.uPicid });
    }

    private void OpenGivePresent(GameObject go)
    {
        MainScreen.self.OpenGivePresentWnd(m_HeroDBData);
    }

    private void OpenStoryReview(GameObject go)
    {
        MainScreen.self.OpenFavorabilityStoryReviewWnd(m_HeroDBData);
    }
}
