using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The card-draw screen. It plays the draw animation for the heroes a draw gave and leads to the
/// melting pot.
/// </summary>
public class DrawCardWnd : MonoBehaviour
{
    public GameObject m_MeltingPotBtn;

    public DrawCardAnim m_DrawCardAnim;

    void Start()
    {
        UIEventListener.Get(m_MeltingPotBtn).onClick = OpenMeltingPotWnd;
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
