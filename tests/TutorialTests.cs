using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu tutorial on a new account, with the host's commands as a player's taps.</summary>
public class TutorialTests : GameTest
{
    [Fact]
    public void EachMenuTutorialDoneIsSentAndKeptInTheUserData()
    {
        StartMenu(false);
        // The play panel's tutorial: the mode chosen starts a tutorial search, a robot game, then its race.
        Do("tap ClickDetector(Clone)");
        Assert.True(Asked("-> 153 {\"name\": \"play\"}"));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2));

        // The race isn't built: the menu is loaded again as after it, on the play panel the player left.
        SceneManager.LoadScene(1);
        Assert.True(RunUntil(() => BaseUIManager.Instance.CurrentMenu == EMenu.play));
        Do("tap CommonButton");
        Assert.True(RunUntil(() => TutorialText().Contains("12 hours")));
        Do("tap NextStep");
        OpenTheStarterChest();
        Assert.True(Asked("-> 153 {\"name\": \"main\"}"));
        Assert.True(RunUntil(() => Seen("Collect")));
        EngineLoop.Run(3);
        Do("tap Collect");
        // The chest's cards unlock a character, shown before the main menu comes back.
        Assert.True(RunUntil(() => Seen("ShowNext")));
        Do("tap ShowNext");
        EngineLoop.Run(2);

        Do("tap CharactersButton");
        Assert.True(RunUntil(() => TutorialText().Contains("your characters")));
        Do("tap NextStep");
        Do("tap NextStep");
        Assert.True(Asked("-> 153 {\"name\": \"characters\"}"));

        string userData = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserData.txt"));
        Assert.Contains("\"CompletedTutorialModulIds\":[2,1,4]", userData);
    }

    [Fact]
    public void ATutorialAfterThePlayStepInTheSameSceneShowsItsStepsAndReportsTheChestsPrice()
    {
        // A diamond opens 20 s of a chest's time, and the starter chest's lock is 60 s: it costs 3.
        Server.Stop();
        string data = Server.DataFolder;
        Server.DataFolder = Directory.CreateTempSubdirectory("game-data").FullName;
        foreach (string file in Directory.GetFiles(data))
        {
            File.WriteAllText(Path.Combine(Server.DataFolder, Path.GetFileName(file)), File.ReadAllText(file).Replace("\"second\": 60", "\"second\": 20").Replace("\"locksecond\": 10,", "\"locksecond\": 60,"));
        }
        Server.Start(Ports.Tcp, Ports.Udp);
        // No race scene, as in the host: the menu stays once the play step is done.
        StartGame(false, Host.MenuScene.Build);
        Assert.True(RunUntil(() => RoomManager.instance != null));
        EngineLoop.Run(0.5f);
        Do("tap ClickDetector(Clone)");
        Assert.True(Asked("-> 202 {\"gametype\":0}"));
        EngineLoop.Run(1);

        // The main menu, as the play panel's common button opens it: its tutorial, with a detector from the pool.
        BaseUIManager.Instance.ActivatePanel(EMenu.main);
        Assert.True(RunUntil(() => TutorialText().Contains("12 hours")));
        Do("tap NextStep");
        OpenTheStarterChest();
        Assert.True(Asked("\"Property1Name\":\"diamond\",\"Property1Value\":\"-3\""));
    }

    /// <summary>The main menu tutorial's chest steps: a tap starts the chest unlocking, the next opens it with diamonds.</summary>
    void OpenTheStarterChest()
    {
        Assert.True(RunUntil(() => Seen("ClickDetector(Clone)")));
        Do("tap ClickDetector(Clone)");
        Assert.True(RunUntil(() => Seen("DiamondPrice")));
        Do("tap ClickDetector(Clone)");
        Assert.True(Asked("-> 174 {\"slotid\":1}"));
    }

    static bool Seen(string name) => GameObject.Find(name) is GameObject go && Host.Commands.Visible(go);

    /// <summary>The tutorial rectangle's text, empty if a player can't see it.</summary>
    static string TutorialText() => Shown("TutorialText") ?? "";
}
