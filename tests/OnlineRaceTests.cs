using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Online races (rooms other than robot rooms): the server stand-in takes the boxes and finishes from the racers'
/// positions and ends the race. Its go follows the countdown at once, since the tests run faster than real time.
/// </summary>
public class OnlineRaceTests : GameTest
{
    static BasePlayer Me => Race.GetControllingPlayer();

    [Fact]
    public void ATestLobbyRoomWithoutBotsRacesAloneWithTheServersBoxAndFinishToItsEndPanels()
    {
        Server.GoDelaySeconds = 0;
        StartMenu(true);
        Do("tap TestLobbyButton");
        Do("tap LobbyRun");
        Do("tap Run1");
        Do("tap Map1");
        Assert.True(Asked("-> 203 {\"iid\":\"11\",\"size\":1,\"gType\":0,\"mapIID\":\"1\""));
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && Race != null && Race.FunRaceGameState == GameState.InGame));
        Assert.Single(Race.players);
        Assert.False(Me.HasPowerup());

        // The box at x 15 gives one of the mode's power-ups (any but the teleport, which no pool holds), its picture on
        // the power-up button; past the finish line at x 60 the racer has finished.
        Assert.True(RunUntil(() => Me.HasPowerup()));
        Assert.InRange(Me.lastPowerupType, PowerUpType.RunSpeeder, PowerUpType.RunMissile);
        Assert.NotEqual(PowerUpType.RunTeleport, Me.lastPowerupType);
        Assert.Equal(Me.lastPowerupType.ToString().Substring(3), GameObject.Find("PowerUpButton").GetComponent<Image>().sprite.name);
        Assert.True(RunUntil(() => Me.finishTime > 0));
        Assert.True(Me.transform.position.x >= 60);
        Assert.True(RunUntil(() => Me.finishPlace == 1 && Shown("RewardText") == "<color=#f2c43a>30</color> Gold"));
        Assert.Single(Object.FindObjectsOfType<EndGameRankingUI>(), row => row.RankTextContainer.text == "1.");
        Assert.DoesNotContain(Requests, line => line.Contains("-> 1010"));
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue"))));
        Do("tap Continue");
        Assert.True(Asked("-> 205"));
    }

    [Fact]
    public void TheBotOfAPlayerWhoLeavesIsTakenOverAndRacesToTheEnd()
    {
        Server.GoDelaySeconds = 0;
        StartMenu(true);
        // A link's room is acted on once the player has chosen a name.
        Do("type NickInputField Joiner");
        Do("tap DoneButton");
        using var friend = new SocialTests.Friend(Ports.Tcp);
        friend.Send(306, "{\"name\":\"party\",\"size\":3,\"gametype\":0,\"mapid\":\"1\"}");
        Do("open http://link.game.example/?room=party");
        Assert.True(RunUntil(() => BaseUIManager.Instance.CurrentMenu == EMenu.socialWaiting));
        friend.Send(1003);
        friend.Send(5503);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && Race != null && Race.players.Count == 3));
        BasePlayer bot = Race.GetPlayerWithID(3);
        Assert.False(bot.isAIPlayer);

        // The friend (player 1) owns the bot; once it leaves after the go, the game (player 2) runs it.
        Assert.True(RunUntil(() => Race.FunRaceGameState == GameState.InGame));
        friend.Dispose();
        Assert.True(RunUntil(() => bot.isAIPlayer && Race.ControllingBotId == 3));
        Assert.True(RunUntil(() => Me.finishPlace > 0));
        Assert.True(bot.finishTime > 0 && Me.finishTime > 0);
        Assert.Equal(new[] { 1, 2 }, new[] { bot.finishPlace, Me.finishPlace }.OrderBy(place => place));
        Assert.True(Race.GetPlayerWithID(1).isDisconnected);
    }
}
