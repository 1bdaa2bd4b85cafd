using System.Collections.Generic;
using System.IO;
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
}
