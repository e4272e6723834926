using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// The card-draw screen. Each draw button asks the server for a draw of its type (E_DrawCardType)
/// and each line-up button for the heroes a type can give (DrawHeroMenuWnd); it plays the draw
/// animation for the heroes a draw gave and leads to the melting pot.
/// </summary>
public class DrawCardWnd : MonoBehaviour
{
    public GameObject m_MeltingPotBtn;

    public GameObject m_GoldDrawBtn;
    public GameObject m_LinkDrawBtn;
    public GameObject m_PointDrawBtn;
    public GameObject m_ReloadDrawBtn;

    public GameObject m_GoldListBtn;
    public GameObject m_LinkListBtn;
    public GameObject m_PointListBtn;

    public DrawCardAnim m_DrawCardAnim;

    void Start()
    {
        UIEventListener.Get(m_MeltingPotBtn).onClick = OpenMeltingPotWnd;

        UIEventListener.Get(m_GoldDrawBtn).onClick = go => DrawCard(E_DrawCardType.E_Gold);
        UIEventListener.Get(m_LinkDrawBtn).onClick = go => DrawCard(E_DrawCardType.E_Link);
        UIEventListener.Get(m_PointDrawBtn).onClick = go => DrawCard(E_DrawCardType.E_Point);
        UIEventListener.Get(m_ReloadDrawBtn).onClick = go => DrawCard(E_DrawCardType.E_Reload);

        UIEventListener.Get(m_GoldListBtn).onClick = go => GetDrawCardList(DrawHeroMenuWnd.DrawType.MONEY);
        UIEventListener.Get(m_LinkListBtn).onClick = go => GetDrawCardList(DrawHeroMenuWnd.DrawType.LINK);
        UIEventListener.Get(m_PointListBtn).onClick = go => GetDrawCardList(DrawHeroMenuWnd.DrawType.POINT);
    }

    /// <summary>The server answers with M2C_DrawCard: the heroes drawn, or why it refused.</summary>
    void DrawCard(E_DrawCardType type)
    {
        NetworkTask.PostPacket(new C2M_DrawCard() { drawCardType = (byte)type });
    }

    /// <summary>The server answers with M2C_GetDrawCardList, which opens the hero line-up.</summary>
    void GetDrawCardList(DrawHeroMenuWnd.DrawType type)
    {
        NetworkTask.PostPacket(new C2M_GetDrawCardList() { drawCardType = (byte)type });
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg(1204, "mainscreen_title_red", "mainscreen_bg", "ui01");
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The melting pot is opened without its summon button, so the two screens do not open each
    /// other in a loop; going back shows this window again.
    /// </summary>
    void OpenMeltingPotWnd(GameObject go)
    {
        ObjShow(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
        MainScreen.self.OpenMeltingPotWnd(false, false);
    }

    public void M2C_DrawCard(DB_HERO_DATA[] heroDBData)
    {
        if (m_DrawCardAnim != null)
            Destroy(m_DrawCardAnim.gameObject);
        // The back keys stay hidden while the animation plays.
        MainScreen.self.m_BackKeys.gameObject.SetActive(false);
        m_DrawCardAnim = DrawCardAnim.Create(transform, new Vector3(0, 0, -450), heroDBData, CloseDrawCardAnim);
    }

    public void CloseDrawCardAnim()
    {
        MainScreen.self.m_BackKeys.gameObject.SetActive(true);
        MainScreen.self.RefreshPlayerInfo();
    }
}
