using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Guild money tree: shows the player's money; its play button shakes the tree: after the play's
/// reply the tree is shaken by its tween (without the device gyro) and the new money is shown.
/// </summary>
public class GuildMoneyTreeWnd : GeneralWnd<GuildMoneyTreeWnd>
{
    public UILabel m_MoneyLabel;
    public TweenScale m_TreeTween;
    public GameObject m_PlayBtn;

    void Start()
    {
        UIEventListener.Get(m_PlayBtn).onClick += OnPlay;
    }

    void OnPlay(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_PlayMoneyTree());
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(5404, "mainscreen_title_green", string.Empty, string.Empty);
            m_MoneyLabel.text = GData.PlayerParams.m_SelfData.nMoney.ToString();
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void PlayAnimWishoutGyro(M2C_PlayMoneyTree msg)
    {
        m_TreeTween.Reset();
        m_TreeTween.Play(true);
        m_MoneyLabel.text = msg.accResData.nMoney.ToString();
    }
}
