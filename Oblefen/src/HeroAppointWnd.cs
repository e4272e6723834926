/*
 * Lists the heroes inside the selected appoint box and lets the player pick one. GetHeroData reads
 * the box's special-item record, skips zero ids and hands the heroes to UpdateHeroData.
 * UpdateHeroData rebuilds the ball list three to a row, with every ball starting disabled.
 * UpdateHeroWidges runs after each rebuild, and on every LateUpdate while the panel flags
 * CheckVisibility. It enables only the balls whose centre lies in the clipped view, filling a
 * ball's widgets when it becomes visible. Clicking a ball records its hero id, opens an
 * AppointHeroBoxData popup and turns off every ball collider until OpenCollider turns them back
 * on.
 */
using GameData = TELRELIN.GameData;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroAppointWnd : GeneralWnd<HeroAppointWnd>
{

    public GameObject m_HeroListArea;
    public UIDraggablePanel m_HeroReset;
    private List<AppointHeroBoxBall> m_HeroBallList = new List<AppointHeroBoxBall>();
    public AppointHeroBoxBall m_Target = null;
    public uint m_CheckID = 0;
    /// <summary>
    /// Hero id of the last clicked ball; AppointHeroBoxData reads it when posting the use packet.
    /// </summary>
    public uint m_ChoiceHeroID = 0;
    // Use this for initialization
    void Start()
    {
    }

    public void GetHeroData()
    {
        List<GameData._HERODATA_> heros = new List<GameData._HERODATA_>();

        var itemData = GameData._ITEMDATA_.GetData(GeneralWnd<ItemDataWnd>.m_Self.m_ItemID);

        var spitemData = GameData._SPECIALITEMDATA_.GetData((uint)itemData.nSPVal);

        foreach (var heroid in spitemData.nItem)
        {
            // Zero entries in the special-item record are empty slots and are skipped.
            if (heroid == 0)
            {
                continue;
            }

            heros.Add(GameData._HERODATA_.GetData(heroid));
        }

        UpdateHeroData(heros);

    }

    void ClickHero(AppointHeroBoxBall obj)
    {
        m_Target = obj;
        m_ChoiceHeroID = m_Target.m_HeroDBData.id;

        BackKeys.self.m_BackBtn.gameObject.SetActive(false);

        var wnd = AppointHeroBoxData.Create("AppointHeroBoxData", "ResGUI/ItemWnd/");
        wnd.transform.parent = this.transform;
        wnd.transform.localPosition = new Vector3(0, 0, -400);

        wnd.SetData(m_Target.m_HeroDBData);
        NGUITools.SetActive(wnd.gameObject, true);


        foreach (var hero in m_HeroBallList)
        {
            hero.m_HeroBallBtn.collider.enabled = false;
        }
    }

    void UpdateHeroData(List<GameData._HERODATA_> tarHeros)
    {
        if (m_HeroBallList.Count() != 0)
        {
            foreach (var ball in m_HeroBallList)
            {
                // The previous balls' game objects are destroyed before the list is emptied and
                // rebuilt.
                UnityEngine.Object.DestroyObject(ball.gameObject);
            }
        }
        m_HeroBallList.Clear();

        // Outer slot i takes heroes i, i+15, i+30 and so on. The first hero in a slot gets a newly
        // loaded ball, and later ones are cloned onto that same game object. Because 15 is a
        // multiple of 3, i % 3 equals index % 3. Index 17 (i 2, j 1) is therefore placed at x 200,
        // y -850.
        for (int i = 0; i < 15; i++)
        {

            AppointHeroBoxBall ball = null;
            for (int j = 0; ; j++)
            {
                var index = j * 15 + i;
                if (index >= tarHeros.Count)
                {
                    break;
                }

                var pos = new Vector3(-200 + 200 * (i % 3), 0 - 170 * (index / 3), -50);
                if (ball == null)
                {
                    var newBall = AppointHeroBoxBall.Create(m_HeroListArea.transform, pos, tarHeros[index], ClickHero);
                    m_HeroBallList.Add(newBall);
                    ball = newBall;
                }
                else
                {
                    ball = AppointHeroBoxBall.Clone(ball, pos, tarHeros[index], ClickHero);
                    m_HeroBallList.Add(ball);
                }

                // Starting disabled lets UpdateHeroWidges see a disabled-to-enabled change and
                // call UpdateData for every ball that turns out to be visible.
                ball.enabled = false;
            }
        }

        UpdateHeroWidges();
    }

    void UpdateHeroWidges()
    {
        // clipRange holds centre x and y, with width in z and height in w. For (0,0,600,400), with
        // the list area at y 0, x runs from -300 to 300 and y from -285 to 285, allowing 85 units
        // of margin.
        var minX = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2;
        var maxX = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2;
        var minY = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w / 2 - m_HeroListArea.transform.localPosition.y - 85;
        var maxY = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w / 2 - m_HeroListArea.transform.localPosition.y + 85;

        foreach (var ball in m_HeroBallList)
        {
            var oldEnable = ball.enabled;
            ball.enabled = ball.m_Center.x >= minX
                && ball.m_Center.x <= maxX
                && ball.m_Center.y >= minY
                && ball.m_Center.y <= maxY;

            // UpdateData runs only on the change from hidden to visible, not on every frame.
            if (!oldEnable && ball.enabled)
                ball.UpdateData();

            // Enabled balls that share a game object each set its position in turn, so the last
            // enabled one in list order decides where it ends up.
            if (ball.enabled)
                ball.transform.localPosition = ball.m_Center;
        }

        m_HeroReset.panel.Refresh();
    }

    void LateUpdate()
    {
        if (m_HeroReset.panel.CheckVisibility)
            UpdateHeroWidges();
    }
    /// <summary>
    /// Called by AppointHeroBoxData on cancel or receive to undo the collider lock set in
    /// ClickHero.
    /// </summary>
    public void OpenCollider()
    {
        foreach (var hero in m_HeroBallList)
        {
            hero.m_HeroBallBtn.collider.enabled = true;
        }
    }
}
