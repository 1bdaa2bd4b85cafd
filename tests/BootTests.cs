using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    readonly List<DataEventType> events = new List<DataEventType>();

    public BootTests()
    {
        DataEventManager.OnDataEventSetted += Record;
    }

    public override void Dispose()
    {
        DataEventManager.OnDataEventSetted -= Record;
        base.Dispose();
    }

    void Record(DataEventType type, DataEventArgs args)
    {
        events.Add(type);
    }

    [Fact]
    public void SplashConnectsLogsInLoadsEveryConfigAndOpensTheMenu()
    {
        StartGame(() => { });
        Slider bar = Object.FindObjectOfType<LoadingBar>().GetComponent<Slider>();

        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1));

        Assert.True(SocketTCP.Instance.connected);
        Assert.Contains(DataEventType.LOGIN, events);
        Assert.Contains(DataEventType.LOADING_ENDED, events);
        Assert.DoesNotContain(DataEventType.ERROR, events);
        Assert.Equal(100, bar.value);
        Assert.NotEmpty(CharacterManager.Instance.GetAllCharactersFromConfig());
        Assert.NotNull(CharacterManager.Instance.GetSkillInfo(1));
        Assert.NotNull(ChestManager.Instance.GetChestTypeFromID(1).imageName);
        Assert.Equal(60, ChestManager.Instance.SecondForQuickOpen);
        Assert.NotEmpty(PowerupConfig.Instance.config.powers);
        Assert.NotEmpty(MarketManager.Instance.GetBundleProducts());
        Assert.NotEmpty(PowerupWeightConfig.Instance.config.ratios);
        Assert.NotEmpty(MissionsManager.Instance.GetMissionInfos());
        Assert.Equal(500, UserManager.Instance.GetGoldCount());
    }

    [Fact]
    public void ACorruptCachedChestConfigIsFetchedAgain()
    {
        // The cache claims the server's version, but its file can't be parsed: the manager's catch asks again.
        PlayerPrefs.SetString("ChestConfig", "1");
        File.WriteAllText(Path.Combine(SaveFolder, "chestConfig.txt"), "{\"chestlist\": [");
        StartGame(() => { });

        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1));

        Assert.NotNull(ChestManager.Instance.GetChestTypeFromID(1).imageName);
        Assert.Contains("\"status\"", File.ReadAllText(Path.Combine(SaveFolder, "chestConfig.txt")));
    }

    [Fact]
    public void AnEmptyUserFileStartsAsANewUser()
    {
        // A save cut short leaves the user file empty.
        File.WriteAllText(Path.Combine(SaveFolder, "UserData.txt"), "");
        StartGame(() => { });

        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1));
        Assert.NotNull(UserDataManager.Instance.userData);
    }

    /// <summary>
    /// The network may hand a frame over in pieces: between the game and the server stand-in, a relay writes each of
    /// the server's frames in two, cut inside its 9-byte header, and the game still logs in and loads.
    /// </summary>
    [Fact]
    public void FramesArrivingInPiecesAreJoinedAgain()
    {
        var relay = new TcpListener(IPAddress.Loopback, 0);
        relay.Start();
        new Thread(() => Relay(relay.AcceptTcpClient())) { IsBackground = true }.Start();
        SceneManager.Register(0, () => Host.LoadingScene.Build("127.0.0.1", ((IPEndPoint)relay.LocalEndpoint).Port, Ports.Udp, 0, false));
        SceneManager.Register(1, () => { });
        SceneManager.LoadScene(0);

        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1));
        Assert.Contains(DataEventType.LOGIN, events);
        Assert.DoesNotContain(DataEventType.ERROR, events);
        relay.Stop();
    }

    /// <summary>Passes the game's bytes on as they come, and the server's a frame at a time, the first 5 bytes apart.</summary>
    void Relay(TcpClient game)
    {
        using var server = new TcpClient("127.0.0.1", Ports.Tcp);
        game.NoDelay = true;
        NetworkStream toGame = game.GetStream(), fromServer = server.GetStream();
        new Thread(() => { try { toGame.CopyTo(fromServer); } catch (System.Exception) { } }) { IsBackground = true }.Start();
        var header = new byte[9];
        try
        {
            while (true)
            {
                fromServer.ReadExactly(header);
                var payload = new byte[System.BitConverter.ToInt32(header, 5)];
                fromServer.ReadExactly(payload);
                toGame.Write(header, 0, 5);
                Thread.Sleep(20);
                toGame.Write(header, 5, 4);
                toGame.Write(payload);
            }
        }
        catch (System.Exception)
        {
            // The server or the game closed.
        }
    }
}
