using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A test against the game server stand-in, in-process on free ports, with the game started as the host starts
/// it: the loading scene (0) built by the host's own builder.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected readonly GameServer.Server Server = new GameServer.Server();
    protected readonly (int Tcp, int Udp) Ports;

    protected GameTest()
    {
        Ports = Server.Start(0, 0);
    }

    public override void Dispose()
    {
        base.Dispose();
        Server.Stop();
    }

    /// <summary>Builds scene 0 as the host does; later scenes get the builders given.</summary>
    protected void StartGame(params Action[] laterScenes)
    {
        SceneManager.Register(0, () => Host.LoadingScene.Build("127.0.0.1", Ports.Tcp, Ports.Udp, 0, false));
        for (int i = 0; i < laterScenes.Length; i++)
        {
            SceneManager.Register(i + 1, laterScenes[i]);
        }
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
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
