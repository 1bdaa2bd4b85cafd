/*
 * Drives RankingManager.Update over three hand-placed racers and reads the nickname labels, where
 * the update writes rank, dot and name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingTests : RaceTest
{
    string Standings() => string.Join(" ", Race.players.Select(racer => racer.NicknameContainer.text));

    [Fact]
    public void ARacerMustBeClearlyAheadToTakeTheLead()
    {
        var anna = AddRacer(1, "Anna", 990f);
        AddRacer(2, "Bob", 1000f);
        AddRacer(3, "Cem", 500f);
        var ranking = new RankingManager();
        ranking.Update();
        Assert.Equal("1.Bob 2.Anna 3.Cem", Standings());

        // Anna 0.0005 ahead of Bob does not swap their ranks; at 0.01 ahead she takes first.
        anna.SetPosition(new Vector2(1000.0005f, 0f));
        ranking.Update();
        Assert.Equal("1.Bob 2.Anna 3.Cem", Standings());

        anna.SetPosition(new Vector2(1000.01f, 0f));
        ranking.Update();
        Assert.Equal("1.Anna 2.Bob 3.Cem", Standings());
    }
}
