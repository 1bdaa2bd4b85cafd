using System.Net;
using System.Net.Sockets;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Platform services, from the start of the game, with the host's commands as a player's taps.</summary>
public class PlatformTests : GameTest
{
    [Fact]
    public void AMenuTapReachesTheServerAsAnAnalyticsRecordHashedWithItsHashUnset()
    {
        StartMenu(true);

        Do("tap MarketButton");

        // The server stand-in hashes each record as sent, its Hash set back to null: the records after the first too.
        Assert.True(Asked("analytics click/Market: hash right"));
        Assert.DoesNotContain(Requests, line => line.EndsWith("hash wrong"));
    }

    [Theory]
    [InlineData(true, "-> 200 {\"id\":\"1\",\"gametype\":0}")]
    [InlineData(false, "-> 202 {\"gametype\":0}")]
    public void TheSearchAsksForAMatchWhenThePingsComeBackFastAndForARobotGameWhenNoneComeBack(bool replies, string search)
    {
        // Without replies the game's UDP link goes to a port that reads nothing.
        using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        if (!replies)
        {
            SceneManager.sceneLoaded += (scene, mode) => SocketUDP.Instance.port = ((IPEndPoint)silent.Client.LocalEndPoint).Port;
        }
        StartMenu(true);
        PingCalculator ping = SocketTCP.Instance.GetComponent<PingCalculator>();

        Assert.Equal(replies, RunUntil(() => ping.average > 0 && ping.average < 200, 3));
        Do("tap PlayButton");
        Do("tap RunMode");

        Assert.True(Asked(search));
    }

    [Fact]
    public void ThePausedAppSchedulesTheChestNotificationsFromTheSlotTimersAndTheResumedAppCancelsThem()
    {
        StartMenu(true);
        Do("tap Slot1");
        Assert.True(Asked("-> 172 {\"slotid\":1}"));
        Assert.True(RunUntil(() => ChestManager.Instance.GetChestsOnSlots()[0].active));

        Do("pause");
        Assert.Contains("Your reward chest is ready, come and get your rewards!", NotificationManager.Scheduled.Values);
        Assert.DoesNotContain("You have a reward chest waiting, come and activate it!", NotificationManager.Scheduled.Values);
        Do("resume");

        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void TheAchievementsButtonOpensThePlatformsAchievementsScreen()
    {
        StartMenu(true);
        int shown = Social.AchievementsUIShown;

        Do("tap AchievementsButton");

        Assert.Equal(shown + 1, Social.AchievementsUIShown);
    }

    [Fact]
    public void AFirstPlaceShowsTheRatingBoxOnceTheTutorialsAreDone()
    {
        StartBotRace("RunMode", 2);
        int shown = PaperPlaneTools.RateBox.Instance.ShowCount;
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));

        // The power-up held at the start strikes the bots, so the runner mostly comes first; a bot's power-up may
        // still beat it, and then the box must not show.
        Do("tap PowerUpButton");
        BasePlayer me = Race.GetControllingPlayer();
        Assert.True(RunUntil(() => me.finishPlace > 0 && Shown("RewardText") != null, 30));
        EngineLoop.Run(3);

        Assert.Equal(shown + (me.finishPlace == 1 ? 1 : 0), PaperPlaneTools.RateBox.Instance.ShowCount);
    }
}
