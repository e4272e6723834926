using GameServer;
using Player;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;
using static StartTests;

/// <summary>The arena jobs from the map: PvP arena, point collection and PvE.</summary>
[Collection("GameData")]
public class ArenaJobTests
{
    static void Click(UnityPlayer player, string name, int maxFrames = 100)
    {
        Assert.True(RunUntil(player, () => player.Find(name.Split(' ')[0]) != null, maxFrames), name + player.Show());
        player.Execute("click " + name);
        player.Frames(2);
    }

    static UnityPlayer AtMapPoint(ReplyServer server, string point)
    {
        UnityPlayer player = LoggedIn(server);
        // The main window's first announcement (once a run) may close a window opened before it.
        for (int i = 0; i < 3 && player.Find("MapWnd_MK2") == null; i++)
        {
            Click(player, "m_MainMenu[1]");
            RunUntil(player, () => player.Find("MapWnd_MK2") != null, 60);
        }
        Click(player, "m_MapPointArea/" + point);
        return player;
    }

    static UnityPlayer InArena(ReplyServer server)
    {
        UnityPlayer player = AtMapPoint(server, "99997");
        Assert.True(RunUntil(player, () => player.Find("PvPWnd/m_DefendersNameLabel[2]") != null && Label(player, "PvPWnd/m_DefendersNameLabel[2]") != "", 100));
        return player;
    }

    [Fact]
    public void TheArenaShowsOpponentsBuysAnAttemptAndStartsABattle()
    {
        using (ReplyServer server = SampleServer())
        {
            UnityPlayer player = InArena(server);
            Assert.Equal(("120", "300", "Interactions left: 0"), (Label(player, "PvPWnd/m_MyPvPRankLabel"), Label(player, "PvPWnd/m_PvPBonusPointLabel"), Label(player, "PvPWnd/m_SurplusCountLabel")));
            Assert.Single(server.ReceivedOf<C2M_GetPvPBattleData>());
            Click(player, "m_BattleStart[0]");
            Assert.Equal("Buy an attempt for 20 points? (3 left)", Label(player, "AlertYesNo/m_Text"));
            Click(player, "m_Yes");
            Assert.True(RunUntil(player, () => Label(player, "PvPWnd/m_SurplusCountLabel") == "Interactions left: 1", 100));
            Assert.Equal(80, GData.PlayerParams.GetPoints());
            Click(player, "m_BattleStart[0]");
            Click(player, "m_EditTemObjs[0]");
            Click(player, "m_HeroBallBtn");
            Click(player, "m_PvPBattleStartBtn");
            Assert.True(RunUntil(player, () => MainScreen.self.m_BattleWnd != null, 200));
            C2M_StartPvPBattle start = Assert.Single(server.ReceivedOf<C2M_StartPvPBattle>());
            Assert.Equal(501, Assert.Single(start.playerHeroData).lUniqID);
            Assert.Contains(start.defenderPvPData.sNameString, new[] { "Mengde", "Zhongmou", "Benchu" });
        }
    }
}
