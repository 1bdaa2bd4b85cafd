using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu jobs, from the start of the game, with the host's commands as a player's taps.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void ANameTheServerRefusesShowsItsPopupAndANameItTakesIsKeptWithNoPanelAtTheNextStart()
    {
        StartMenu(false);

        Do("type NickInputField ab");
        Do("tap DoneButton");
        Assert.True(RunUntil(() => Shown("Message") == "Your name cannot be shorter than 3, longer than 11 characters."));
        Do("tap Button1");
        Do("type NickInputField Tester");
        Do("tap DoneButton");

        Assert.True(RunUntil(() => GameObject.Find("NicknamePanel") == null));
        Assert.Equal("Tester", PlayerPrefs.GetString("username"));

        // The next start of the account, whose name is chosen, shows no nickname panel.
        EngineLoop.Quit();
        EngineLoop.Reset();
        NewRun();
        StartMenu(false);
        Assert.False(Host.Commands.Visible(GameObject.Find("NickInputField")));
    }

    [Fact]
    public void TheMainMenuSwitchesPanelsShowsATooltipOpensAChestThroughItsPopupAndSwitchesLanguage()
    {
        StartMenu(true);
        Assert.Equal(EMenu.main, BaseUIManager.Instance.CurrentMenu);

        Do("tap MarketButton");
        Assert.Equal(EMenu.market, BaseUIManager.Instance.CurrentMenu);
        Do("tap CommonButton");
        Assert.Equal(EMenu.main, BaseUIManager.Instance.CurrentMenu);
        EngineLoop.Run(0.5f);

        Do("tap Slot2");
        Assert.True(RunUntil(() => Shown("TooltipTitle") == "Empty slot"));

        // The starter chest: the first tap starts it unlocking, the next asks to open it now for diamonds.
        Do("tap Slot1");
        Assert.True(RunUntil(() => Requests.Count(line => line.EndsWith("-> 171")) == 2));
        Assert.True(RunUntil(() => Shown("Slot1/WaitingForOpening") != null));
        Do("tap Slot1");
        Assert.True(RunUntil(() => Shown("Message") != null));
        Do("tap Button1");
        Assert.True(Asked("-> 174 {\"slotid\":1}"));
        Assert.True(RunUntil(() => Shown("GoldValue") == "600" && Shown("Value") == "100<sprite=0>"));

        Do("key RightArrow");
        Assert.Equal("Spielen", Shown("PlayButton/Label"));
    }

    [Fact]
    public void AQuickMatchIsCancelledThenFoundAndLoadsTheRaceOfItsMode()
    {
        Server.MatchWaitSeconds = 0.5;
        StartMenu(true);
        // A real match is searched for once the ping is known and short; else a robot game is asked for at once.
        Assert.True(RunUntil(() => SocketTCP.Instance.GetComponent<PingCalculator>().GetAveragePing() < 200));
        Do("tap PlayButton");

        Do("tap RunMode");
        Assert.True(Asked("-> 200 {\"id\":\"1\",\"gametype\":0}"));
        Do("tap CancelSearch");
        Assert.True(Asked("-> 205"));
        EngineLoop.Run(0.5f);
        Do("tap RopeMode");

        Assert.True(Asked("-> 200 {\"id\":\"1\",\"gametype\":1}"));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3));
    }

    [Fact]
    public void TheTestLobbyJoinsTheRoomOfItsModePlayerCountAndMap()
    {
        StartMenu(true);
        Do("tap TestLobbyButton");

        Do("tap LobbyCar");
        Do("tap Car2");
        Do("tap BotToggle");
        Do("tap Map3");

        Assert.True(Asked("-> 203 {\"iid\":\"223\",\"size\":2,\"gType\":2,\"mapIID\":\"3\""));
        Assert.Contains(Requests, line => line.Contains("-> 203") && line.EndsWith("\"roomBot\":true}"));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 4));
    }
}
