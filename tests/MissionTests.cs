using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The daily missions, from the start of the game, with the host's commands as a player's taps.</summary>
public class MissionTests : GameTest
{
    [Fact]
    public void TheMissionsShowTheirProgressAndACompletedOneGivesItsReward()
    {
        // The server counts missions by races; one race won counts once for "Racer" (of 3) and completes "Winner" (of 1).
        Server.RacesWon = 1;
        StartMenu(true);
        Assert.True(RunUntil(() => Shown("MissionsCount") == "1/2"));

        Do("tap MissionsButton");
        Assert.True(RunUntil(() => Shown("Mission(Clone)/Count") != null));
        MissionUI[] missions = Object.FindObjectsOfType<MissionUI>();
        Assert.Equal(new[] { "(<#ffa80a>1</color>/3) Reward", "(<#ffa80a>1</color>/1) Collect" },
            missions.Select(mission => mission.MissionCountText.text + " " + mission.CaseText.text));

        Do("tap Mission(Clone)");
        Do("tap Mission(Clone)#2");

        Assert.True(Asked("-> 191 {\"missionid\":2}"));
        Assert.DoesNotContain(Requests, line => line.Contains("-> 191 {\"missionid\":1}"));
        Assert.True(RunUntil(() => Shown("DiamondValue") == "55" && Shown("MissionsCount") == "1/2"));
        Assert.Equal("Collected", Object.FindObjectsOfType<MissionUI>()[1].CaseText.text);
    }
}
