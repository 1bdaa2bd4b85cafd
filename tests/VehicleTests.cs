using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The vehicle race jobs: a bot game of the car mode from the menu's play panel, raced in the host's scene 4.</summary>
public class VehicleTests : GameTest
{
    static VehiclePlayer Me => (VehiclePlayer)Race.GetControllingPlayer();

    /// <summary>A returning user's bot game of the car mode, from the play panel up to the start of the race.</summary>
    void StartRace()
    {
        StartBotRace("CarMode", 4);
        Assert.True(RunUntil(() => Race != null && Race.FunRaceGameState == GameState.InGame));
    }

    /// <summary>Where a wheel is in the car body's own axes.</summary>
    static Vector2 OnBody(Rigidbody2D wheel) => Me.ObjectRigidbody.GetVector(wheel.position - Me.ObjectRigidbody.position);

    /// <summary>The after-images of the local car that show.</summary>
    static int Ghosts() => UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
        .Count(ghost => ghost.name == "Ghost" && ghost.enabled && ghost.sprite == Me.GetComponent<SpriteRenderer>().sprite);

    [Fact]
    public void TheCarDrivesOnItsSpinningWheelsUsesItsPowerUpsRotatesAndFinishes()
    {
        StartRace();
        Vector2 front = OnBody(Me.frontWheelRigidbody), rear = OnBody(Me.rearWheelRigidbody);

        // The power-up drawn at the start: the speeder pushes the car on, the shield protects it and shows on it.
        GameObject shield = Me.visualComponentController.VisualComponents.OfType<ShieldComponent>().Single().gameObject;
        PowerUpType held = Me.lastPowerupType;
        Do("tap PowerUpButton");
        Assert.False(Me.HasPowerup());
        EngineLoop.Run(0.1f);
        Assert.True(held == PowerUpType.CarSpeeder ? Me.ObjectRigidbody.velocity.x > 2 : Me.IsProtected && shield.activeSelf);

        // The wheels spin on the ground and carry the car along.
        Assert.True(RunUntil(() => Me.transform.position.x > 3));
        Assert.True(Me.frontWheelRigidbody.angularVelocity < 0 && Me.ObjectRigidbody.velocity.x > 3);
        Assert.True(Me._wheels.All(wheel => wheel.CheckGround()));

        // The ghost trail (the speeder's, a ramp's) lasts a second; then its ghosts go one by one.
        Me.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect));
        Assert.True(RunUntil(() => Ghosts() == 5));
        Assert.True(RunUntil(() => !Me.GetIsGhostEffectActive()));
        Assert.Equal(4, Ghosts());
        Assert.True(RunUntil(() => Ghosts() == 0));

        // The slide button (Control2, as key A) held lifts the nose; released, the car comes down on its wheels. The
        // jump button (Control3, as key D) turns it the other way. The hubs keep the wheels where they were on the body.
        Do("hold SlideButton");
        EngineLoop.Run(0.2f);
        Do("release SlideButton");
        Assert.True(Me.GetRotation() > 20);
        Assert.True(RunUntil(() => Math.Abs(Me.GetRotation()) < 1 && Me._wheels.All(wheel => wheel.CheckGround())));
        Do("hold JumpButton");
        EngineLoop.Run(0.1f);
        Do("release JumpButton");
        Assert.True(Me.GetRotation() < -10);
        Assert.True(RunUntil(() => Math.Abs(Me.GetRotation()) < 1));
        Assert.True((OnBody(Me.frontWheelRigidbody) - front).magnitude < 0.02f && (OnBody(Me.rearWheelRigidbody) - rear).magnitude < 0.02f);

        // The box at x 15 grants the other power-up the car owns: after the speeder, the shield, which shows on the car.
        Assert.True(RunUntil(() => Me.HasPowerup()));
        Do("tap PowerUpButton");
        EngineLoop.Run(0.1f);
        Assert.True(held == PowerUpType.CarShield || Me.IsProtected && shield.activeSelf);

        // The car reaches the finish; the podium shows the first three, the end panels the results.
        Assert.True(RunUntil(() => Me.isFinished && Me.transform.position.x >= Map.Instance.GetFinishPoint().x));
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue")) && Shown("RewardText") != null));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PlatformPlayer>().Length);
    }

    [Fact]
    public void TheCarBotsRaceToTheFinishFromTheBehaviourOfTheirLevel()
    {
        StartRace();
        BasePlayer[] bots = Race.players.Where(racer => racer.isAIPlayer).ToArray();
        // The server stand-in's bot level for a rating of 1000.
        Assert.All(bots, bot => Assert.Equal(2, bot.GetControllerAI().GetCurrentAILevel()));

        Assert.True(RunUntil(() => bots.All(bot => bot.isFinished)));
        Assert.All(bots, bot => Assert.True(bot.transform.position.x >= Map.Instance.GetFinishPoint().x && bot.finishTime > 0));
        Assert.True(Asked("-> 1010 {\"gametype\":3"));
        Assert.Equal(4, Requests.First(line => line.Contains("-> 1010 ")).Split("\"iskicked\":false").Length - 1);
    }
}
