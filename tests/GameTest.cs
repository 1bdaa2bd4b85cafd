using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A test against the game server stand-in, in-process on free ports, with the game started as the host starts
/// it: the loading scene (0) built by the host's own builder.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected readonly GameServer.Server Server = new GameServer.Server();
    protected readonly (int Tcp, int Udp) Ports;

    /// <summary>What the server stand-in was asked, a line a request ("tcp 12 -> 151 {...}").</summary>
    protected readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

    protected GameTest()
    {
        NewRun();
        Server.Log = Requests.Enqueue;
        Ports = Server.Start(0, 0);
    }

    /// <summary>
    /// Each game start is a new run of the app: the flags that keep a persistent object single start clear, and no
    /// data collector of an earlier run, kept by a static delegate, counts a chest's cards again.
    /// </summary>
    protected static void NewRun()
    {
        typeof(LanguageManager).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(TutorialState).GetField("create", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(LocalNotificationManager).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        DataEventManager.OnDataEventSetted = null;
    }

    public override void Dispose()
    {
        base.Dispose();
        Server.Stop();
    }

    protected void StartGame(params Action[] laterScenes) => StartGame(false, laterScenes);

    /// <summary>Builds scene 0 as the host does; later scenes get the builders given.</summary>
    protected void StartGame(bool skipTutorial, params Action[] laterScenes)
    {
        SceneManager.Register(0, () => Host.LoadingScene.Build("127.0.0.1", Ports.Tcp, Ports.Udp, 0, skipTutorial));
        for (int i = 0; i < laterScenes.Length; i++)
        {
            SceneManager.Register(i + 1, laterScenes[i]);
        }
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Starts the game up to the menu as the host builds it (and the race scenes 2–4) and waits for its first
    /// panel; with <paramref name="skipTutorial"/> the user has done the tutorials.
    /// </summary>
    protected void StartMenu(bool skipTutorial)
    {
        StartGame(skipTutorial, Host.MenuScene.Build, () => Host.RaceScene.Build(GameType.Run),
            () => Host.RaceScene.Build(GameType.Rope), () => Host.RaceScene.Build(GameType.Car));
        Assert.True(RunUntil(() => RoomManager.instance != null));
        EngineLoop.Run(0.5f);
    }

    protected static FunRaceGameController Race => FunRaceGameController.Instance;

    /// <summary>A returning user's bot game of a mode (its button on the play panel), up to the load of its race scene.</summary>
    protected void StartBotRace(string modeButton, int scene)
    {
        Server.MatchWaitSeconds = 0.1;
        StartMenu(true);
        Do("tap PlayButton");
        Do("tap " + modeButton);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == scene));
    }

    /// <summary>A command of the host's (tap, type, key...), then a frame.</summary>
    protected static void Do(string command)
    {
        Host.Commands.Execute(command);
        EngineLoop.Frame();
    }

    protected bool Asked(string request) => RunUntil(() => Requests.Any(line => line.Contains(request)), 10);

    /// <summary>The text of the object named so (or by a path suffix), if a player can see it.</summary>
    protected static string Shown(string name)
    {
        GameObject go = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(text => text.gameObject)
            .FirstOrDefault(candidate => (candidate.name == name || candidate.transform.parent?.name + "/" + candidate.name == name) && Host.Commands.Visible(candidate));
        return go?.GetComponent<TMP_Text>().text;
    }

    /// <summary>Runs frames, a little real time each so the server's replies arrive, until the condition holds.</summary>
    protected static bool RunUntil(Func<bool> condition, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            EngineLoop.Frame();
            Thread.Sleep(1);
        }
        return true;
    }
}
