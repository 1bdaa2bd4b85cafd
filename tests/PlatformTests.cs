using Xunit;

/// <summary>Platform services (job 17), from the start of the game, with the host's commands as a player's taps.</summary>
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
}
