using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The race jobs: a bot game from the menu's play panel, raced in the host's race scene.</summary>
public class RaceTests : GameTest
{
    static Player Me => (Player)Race.GetControllingPlayer();

    /// <summary>The game's log, which the engine writes to the console: no run race logs an exception.</summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = System.Console.Out;

    public RaceTests() => System.Console.SetOut(log);

    public override void Dispose()
    {
        base.Dispose();
        System.Console.SetOut(console);
        Assert.DoesNotContain(log.ToString().Split('\n'), line => line.StartsWith("[Exception]"));
    }

    /// <summary>A returning user's bot game of the run mode, from the play panel up to the race scene's countdown.</summary>
    void StartRace()
    {
        StartBotRace("RunMode", 2);
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("CountDownPanel"))));
    }

    /// <summary>The notices shown of one racer's power-up hitting another, as "owner>hurt".</summary>
    static string[] Hits() => Object.FindObjectsOfType<TwoTextUI>().Where(notice => Host.Commands.Visible(notice.gameObject))
        .Select(notice => notice.LeftTextContainer.text + ">" + notice.RightTextContainer.text).ToArray();

    [Fact]
    public void ABotRaceCountsDownGrantsABoxRanksTheRacersFinishesWithRewardsAndContinuesToThePlayPanel()
    {
        StartRace();
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));
        Assert.False(Host.Commands.Visible(GameObject.Find("CountDownPanel")));
        Assert.False(Host.Commands.Visible(GameObject.Find("Continue")));
        Assert.NotEqual(PowerUpType.none, Me.lastPowerupType);

        // The box at x 15 grants the first racer through it (a bot's rocket may carry it there first) another power-up
        // than the one it held, and closes a while; the nicknames carry the live ranking.
        BoxCollider2D box = Object.FindObjectOfType<PowerupBox>().GetComponent<BoxCollider2D>();
        var held = new Dictionary<BasePlayer, PowerUpType>();
        Assert.True(RunUntil(() =>
        {
            if (!box.enabled) return true;
            foreach (BasePlayer racer in Race.players) held[racer] = racer.lastPowerupType;
            return false;
        }));
        Assert.Contains(Race.players, racer => racer.lastPowerupType != held[racer] && Mathf.Abs(racer.transform.position.x - 15) < 1);
        Assert.Equal(Me.Rank + "." + Me.Nickname.Substring(0, 5), Me.NicknameContainer.text);
        Assert.True(RunUntil(() => Hits().Length > 0));

        Assert.True(Asked("-> 1010 {\"gametype\":1,\"gamemap\":\"1\""));
        Assert.True(RunUntil(() => Me.finishPlace > 0 && Shown("RewardText") == "<color=#f2c43a>" + new[] { 30, 20, 10, 5 }[Me.finishPlace - 1] + "</color> Gold"));
        // The result went to the server once, not again each frame until its answer came.
        Assert.Single(Requests, line => line.Contains("-> 1010 "));
        Assert.Equal(4, Object.FindObjectsOfType<EndGameRankingUI>().Count(row => row.RankTextContainer.text.EndsWith(".")));
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue"))));
        Do("tap Continue");
        Assert.True(Asked("-> 205"));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && RoomManager.instance != null));
        EngineLoop.Run(0.5f);
        Assert.Equal(EMenu.play, BaseUIManager.Instance.CurrentMenu);
    }

    /// <summary>Spectate shows once the runner has finished; each tap makes the next racer the camera's follower; the end takes it.</summary>
    [Fact]
    public void AfterTheFinishSpectateHasTheCameraFollowOneRacerAfterAnotherUntilTheEnd()
    {
        StartRace();
        GameObject spectate = GameObject.Find("Spectate");
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));
        Assert.False(Host.Commands.Visible(spectate));
        // Used at the start, the power-up strikes the bots, so the runner finishes before them.
        Do("tap PowerUpButton");
        Assert.True(RunUntil(() => Host.Commands.Visible(spectate)));
        Assert.True(Me.isFinished);

        Rigidbody2D[] racers = Race.players.Select(racer => racer.GetComponent<Rigidbody2D>()).ToArray();
        Do("tap Spectate");
        Rigidbody2D first = CameraMovementManager.instance.follower;
        Do("tap Spectate");
        Assert.Contains(first, racers);
        Assert.Contains(CameraMovementManager.instance.follower, racers);
        Assert.NotSame(first, CameraMovementManager.instance.follower);
        Assert.Contains(Race.players, racer => !racer.isFinished);
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue"))));
        Assert.False(spectate.activeSelf);
    }

    [Fact]
    public void LeavingBeforeTheFinishAsksFirstAndOnlyYesLeavesForTheMenu()
    {
        StartRace();
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));

        // The game shows Leave only with the results (scale 0 before), so no tap reaches it during the race; the
        // listener the code joins to it still asks first.
        Button leave = GameObject.Find("Leave").GetComponent<Button>();
        Assert.False(Host.Commands.Visible(leave.gameObject));
        leave.onClick.Invoke();
        Assert.True(RunUntil(() => Shown("Message") == "The race is not finished yet.\nAre you sure you want to leave ?"));
        Do("tap Button2");
        EngineLoop.Run(0.5f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.DoesNotContain(Requests, line => line.EndsWith("-> 205"));

        leave.onClick.Invoke();
        Do("tap Button1");
        Assert.True(Asked("-> 205"));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && RoomManager.instance != null));
    }

    [Fact]
    public void TheRunnerStrikesTheOthersWithItsPowerUpIsStruckByASawRunsJumpsAndSlides()
    {
        StartRace();
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));
        // Used at the go, the power-up strikes the bots 2 s on, before their own freeze and lightning (used 0.2 s in) do,
        // sparing a bot that a saw or mine struck meanwhile, which is protected a while.
        Assert.Contains(Me.lastPowerupType, new[] { PowerUpType.RunFreeze, PowerUpType.RunLightning });
        Do("tap PowerUpButton");
        Assert.False(Me.HasPowerup());
        // The bot behind the runner throws a saw at the go (as the developer's Saw button does), which strikes the runner.
        BasePowerupManager.Instance.UsePowerUp(PowerUpType.RunSaw, 2);
        string me = Me.Nickname.Substring(0, 6) + ".";
        var struck = new HashSet<string>();
        Assert.True(RunUntil(() =>
        {
            if (Hits().Any(hit => hit.StartsWith(me + ">"))) return true;
            struck.UnionWith(Hits());
            return false;
        }));
        Assert.Contains("Bot2>" + me, struck);
        Assert.Equal(new[] { "Bot2", "Bot3", "Bot4" }.Where(bot => !struck.Any(hit => hit.EndsWith(">" + bot))).Select(bot => me + ">" + bot),
            Hits().Where(hit => hit.StartsWith(me + ">")).OrderBy(hit => hit));

        float x = Me.transform.position.x;
        Assert.True(RunUntil(() => Me.transform.position.x > x + 1 && Me.GetIsAlive() && Me.GetOnGround()));
        float ground = Me.transform.position.y;
        Do("hold JumpButton");
        Do("release JumpButton");
        Assert.True(RunUntil(() => Me.transform.position.y > ground + 0.5f));
        Assert.True(RunUntil(() => Me.GetOnGround() && Me.GetIsAlive()));
        Do("hold SlideButton");
        Assert.True(Me.IsSliding());
        Do("release SlideButton");
    }

    /// <summary>A racer whose character owns one power-up of the mode, the one it holds, draws it again: the draw ends.</summary>
    [Fact]
    public async System.Threading.Tasks.Task ARacerOwningOnlyThePowerUpItHoldsDrawsItAgain()
    {
        StartRace();
        List<string> owned = Me.GetCurrentCharacterInfo().GetCharacterLevelInfo(1).gameType[(int)GameType.Run].power;
        owned.RemoveAll(id => PowerupConfig.Instance.GetPowerupID(int.Parse(id), out _, out int type) && type != (int)Me.lastPowerupType);
        var logic = new RunRandomPowerUpLogic();
        logic.SetupLogic(Race.players.Count);

        var draw = System.Threading.Tasks.Task.Run(() => logic.GetRandomPowerupForGeneral(Me.playerID, 2, true));
        Assert.Same(draw, await System.Threading.Tasks.Task.WhenAny(draw, System.Threading.Tasks.Task.Delay(2000)));
        Assert.Equal(Me.lastPowerupType, await draw);
    }

    [Fact]
    public void TheBotsRaceToTheFinishFromTheBehaviourOfTheirLevelPastAMineAndAMagnet()
    {
        StartRace();
        BasePlayer[] bots = Race.players.Where(racer => racer.isAIPlayer).ToArray();
        // The server stand-in's bot level for a rating of 1000.
        Assert.Equal(new[] { 2, 2, 2 }, bots.Select(bot => (int)bot.BotLevel));
        Assert.All(bots, bot => Assert.Equal(2, bot.GetControllerAI().GetCurrentAILevel()));

        // At the go the runner lays a mine where it is, which strikes the bot behind it, and the last bot's magnet stops
        // and knocks back 2 s on the racers ahead that it reaches (as the developer's buttons use them).
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));
        BasePowerupManager.Instance.UsePowerUp(PowerUpType.RunMine, Me.playerID);
        BasePowerupManager.Instance.UsePowerUp(PowerUpType.RunMagnet, 4);
        Assert.True(RunUntil(() => Hits().Contains(Me.Nickname.Substring(0, 6) + ".>Bot2")));
        Assert.True(RunUntil(() => Race.players.Any(racer => racer.ObjectRigidbody.velocity.x < -1)));

        Assert.True(RunUntil(() => bots.All(bot => bot.isFinished)));
        Assert.All(bots, bot => Assert.True(bot.transform.position.x >= Map.Instance.GetFinishPoint().x && bot.finishTime > 0));
        Assert.True(Asked("-> 1010 "));
        Assert.Equal(4, Requests.First(line => line.Contains("-> 1010 ")).Split("\"iskicked\":false").Length - 1);
    }
}
