using Xunit;

/// <summary>
/// The chests job, from the start of the game, with the host's commands as a player's taps. Its waits run in real
/// time, as the host's do, since the server stand-in unlocks a chest once its lock time has really passed.
/// </summary>
public class ChestTests : GameTest
{
    [Fact]
    public void ASlotUnlocksAndOpensWhenReadyAnotherOpensWithDiamondsThroughAPopupThatWaitsAndTheDailyChestOpens()
    {
        StartMenu(true);
        // The chests' lock (10 s) has passed since they were made; a chest not activated still waits its whole lock.
        Do("wait 10");
        Do("tap Slot1");
        Assert.True(Asked("-> 172 {\"slotid\":1}"));
        Assert.True(RunUntil(() => Shown("Slot1/WaitingForOpening") != null));

        // One chest unlocks at a time: the other is refused and offered for diamonds.
        Do("tap Slot3");
        Assert.True(RunUntil(() => Shown("Message") == "Spend <color=#1befff>1<sprite=1></color> Diamonds and open now?"));
        Do("wait 1.5");
        Assert.NotNull(Shown("Message"));
        Do("tap Button1");
        Assert.True(Asked("-> 174 {\"slotid\":3}"));
        Assert.True(RunUntil(() => Shown("DiamondValue") == "49" && Shown("GoldValue") == "600"));
        Collect();
        Do("tap ShowNext");

        // The wooden chest's lock (10 s) passes.
        Do("wait 8");
        Assert.Equal("Open", Shown("Slot1/Open"));
        Do("tap Slot1");
        Assert.True(Asked("-> 173 {\"slotid\":1}"));
        Assert.True(RunUntil(() => Shown("GoldValue") == "700"));
        Collect();

        Do("tap DailyChest");
        Assert.True(Asked("-> 173 {\"slotid\":0}"));
        Assert.True(RunUntil(() => Shown("GoldValue") == "750" && Shown("DailyChestTime") == "11h 59m "));
    }

    /// <summary>Once the gold of a wooden chest shows, its cards follow, then the collect button.</summary>
    static void Collect()
    {
        Do("wait 1.5");
        Do("tap Collect");
        Do("wait 4");
    }
}
