using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The characters job, from the start of the game, with the host's commands as a player's taps.</summary>
public class CharacterTests : GameTest
{
    [Fact]
    public void ChestCardsUnlockACharacterThatIsSelectedAndUpgradedAndAnUpgradeWithTooLittleGoldIsRefused()
    {
        StartMenu(true);
        Do("tap CharactersButton");
        Do("tap CharacterCard(Clone)#2");
        Assert.Equal("Card 0/3", Shown("UpgradeButton/Label"));
        Do("tap CommonButton");
        EngineLoop.Run(1f);

        // Thunder needs 3 cards; the starter chest, opened now, holds 9.
        Do("tap Slot1");
        Assert.True(RunUntil(() => Shown("Slot1/WaitingForOpening") != null));
        Do("tap Slot1");
        Do("tap Button1");
        // The gold shows first, then the cards, then the collect button.
        Assert.True(RunUntil(() => Shown("GoldValue") == "600"));
        EngineLoop.Run(1.5f);
        Do("tap Collect");
        Assert.True(RunUntil(() => Shown("NewCharacterTitle") == "<color=#FFB02D>New Character </color>Thunder"));
        // The inventory comes with Thunder owned; the menu character keeps the selected character's skin, though
        // the characters panel showed Thunder last.
        Assert.True(RunUntil(() => CharacterManager.Instance.GetUserHaveCharacterCardList().Contains(2)));
        Assert.Equal("WoodenMask_Level1", GameObject.Find("SelectedPlayer").GetComponent<SkeletonAnimation>().skeleton.Skin.Name);
        Do("tap ShowNext");
        EngineLoop.Run(1.5f);

        Do("tap CharactersButton");
        Do("tap CharacterCard(Clone)#2");
        Do("tap SelectButton");
        Assert.True(Asked("-> 182 {\"characterid\":2}"));
        Assert.True(RunUntil(() => UserManager.Instance.GetCharacterID() == 2));
        Do("tap UpgradeButton");
        Do("tap UpgradeConfirm");
        Assert.True(RunUntil(() => Shown("NewCharacterDescription") == "Thunder is upgraded to level 2!"));
        Assert.Equal("350", Shown("GoldValue"));

        Do("tap ShowNext");
        EngineLoop.Run(1.5f);
        Do("tap UpgradeButton");
        Do("tap UpgradeConfirm");
        Assert.True(RunUntil(() => Shown("Message") == "You need <color=#FBC710>50<sprite=0>Gold</color> more to upgrade!"));
        Assert.Single(Requests, line => line.Contains("-> 181"));
    }

    /// <summary>A run won alone in a test-lobby room rewards a shoe token, which the characters panel then counts.</summary>
    [Fact]
    public void TheCharactersPanelCountsTheTokenARaceRewards()
    {
        Server.GoDelaySeconds = 0;
        StartMenu(true);
        Do("tap CharactersButton");
        Assert.Equal("0", Shown("ShoeTokensValue"));
        Do("tap CommonButton");
        Do("tap TestLobbyButton");
        Do("tap LobbyRun");
        Do("tap Run1");
        Do("tap Map1");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && Race != null));
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue"))));
        Do("tap Continue");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && RoomManager.instance != null));
        EngineLoop.Run(0.5f);
        Do("tap CharactersButton");
        // The count follows the user's data, which the menu asks the server for again.
        Assert.True(RunUntil(() => Shown("ShoeTokensValue") == "1"));
        Assert.Equal("0", Shown("HookTokensValue"));
    }
}
