using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The developer's tools: the level launcher in scene 1 and the harnesses on the race it starts.</summary>
public class LauncherTests : GameTest
{
    static BasePlayer Racer => FunRaceGameController.Instance.players.Single();

    /// <summary>The loading scene, then the launcher with its level lists; a run level tapped, up to its race.</summary>
    void StartRunLevel()
    {
        Host.LauncherScene.Register();
        StartGame(true);
        Assert.True(RunUntil(() => Object.FindObjectsOfType<SavedLevelButton>().Length == 9));
        Assert.Equal(new[] { "Run1", "Run2", "Run3" }, GameObject.Find("RunLevels").GetComponentsInChildren<SavedLevelButton>()
            .Select(button => button.Text.text).OrderBy(name => name));
        Do("tap RunLevels/SavedLevelButton(Clone)");
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2));
        Assert.True(RunUntil(() => FunRaceGameController.Instance.FunRaceGameState == GameState.InGame));
    }

    [Fact]
    public void ALevelTappedInTheLauncherIsRacedAloneInItsOnePlayerRoomToTheFinish()
    {
        StartRunLevel();
        Assert.StartsWith("Run", PlayerPrefs.GetString("LoadedLevel"));
        Assert.Equal(1, RoomManager.instance.GetGameConnectionInfo().roomsize);
        Assert.Equal(1, SocketUDP.Instance.playerCountInRoom);

        // On its way the accelerator at x 25 pushes the racer ahead, past its running speed, and it jumps off the
        // paddle at x 35, which plays its jump.
        Assert.True(RunUntil(() => Racer.ObjectRigidbody.velocity.x > 20));
        Assert.InRange(Racer.transform.position.x, 24, 26);
        Assert.True(RunUntil(() => Racer.transform.position.y > 5));
        Assert.InRange(Racer.transform.position.x, 35, 40);
        Assert.Equal("jump", Object.FindObjectOfType<Paddle>().GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        Assert.True(RunUntil(() => Shown("WaitingForOthers") == "Waiting for others"));
        Assert.True(Racer.isFinished && Racer.transform.position.x >= Map.Instance.GetFinishPoint().x);
        // An editor run reports no result, so no end panels follow.
        Assert.DoesNotContain(Requests, line => line.Contains("-> 1010 "));
    }

    /// <summary>The root folder's dialog cancelled (the file browser stand-in always cancels) keeps the levels listed.</summary>
    [Fact]
    public void ACancelledRootFolderDialogKeepsTheLevelsListed()
    {
        Host.LauncherScene.Register();
        StartGame(true);
        Assert.True(RunUntil(() => Object.FindObjectsOfType<SavedLevelButton>().Length == 9));
        Object.FindObjectOfType<SavedLevelEditorManager>().ChangeRootDirectory();
        EngineLoop.Run(0.1f);
        Assert.Equal(9, Object.FindObjectsOfType<SavedLevelButton>().Length);
    }

    [Fact]
    public void TheHarnessesTurnTheRacersEffectOnAndOffByKeyAndFireThePowerUpTappedOnEveryRacer()
    {
        StartRunLevel();
        GameObject shield = Racer.visualComponentController.VisualComponents.OfType<ShieldComponent>().Single().gameObject;
        Assert.False(shield.activeSelf);

        // Key Z pressed shows the racer's shield effect, released hides it.
        Do("key Z");
        Assert.True(shield.activeSelf && shield.GetComponent<ParticleSystem>().isPlaying);
        Do("key Z up");
        Assert.False(shield.activeSelf);

        Assert.False(Racer.IsProtected);
        Do("tap Shield");
        Assert.True(Racer.IsProtected);

        // JetPack shows the racer's rocket effect and pushes it ahead, past any running speed.
        Do("tap JetPack");
        Assert.True(Racer.visualComponentController.VisualComponents.OfType<RocketVisualComponent>().Single().gameObject.activeSelf);
        Assert.True(RunUntil(() => Racer.ObjectRigidbody.velocity.x > 20));

        // Missile flies ahead of the racer, then bursts and goes back to its power-up.
        Do("tap Missile");
        Bazooka missile = Object.FindObjectOfType<Bazooka>();
        Assert.True(RunUntil(() => missile.transform.position.x > Racer.transform.position.x + 5));
        Assert.True(RunUntil(() => !missile.gameObject.activeSelf));
    }
}
