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

    static BasePlayer[] Bots => Race.players.Where(racer => racer.isAIPlayer).ToArray();

    /// <summary>
    /// The bots (Bot2, Bot3, Bot4) are given these power-ups in place of those drawn at the start (as a box grants one;
    /// none leaves a bot without), before they use them in the race's first frame.
    /// </summary>
    static void GiveBots(params PowerUpType[] powerUps)
    {
        for (int i = 0; i < powerUps.Length; i++)
        {
            Bots[i].AddPowerup((int)powerUps[i]);
        }
    }

    /// <summary>The car is given the power-up, which its button shows, and uses it.</summary>
    static void Use(PowerUpType powerUp)
    {
        Me.AddPowerup((int)powerUp);
        Assert.Equal(powerUp.ToString().Substring(3), PowerupUIController.Instance.RandomPowerupImage.sprite.name);
        Do("tap PowerUpButton");
    }

    /// <summary>Whether a notice shows the one racer's power-up hitting the other (a long name cut short, "Guest1.").</summary>
    static bool Hit(BasePlayer owner, BasePlayer hurt) => UnityEngine.Object.FindObjectsOfType<TwoTextUI>().Any(notice =>
        Host.Commands.Visible(notice.gameObject) && owner.Nickname.StartsWith(notice.LeftTextContainer.text.TrimEnd('.'))
        && hurt.Nickname.StartsWith(notice.RightTextContainer.text.TrimEnd('.')));

    /// <summary>The after-images of the local car that show.</summary>
    static int Ghosts() => UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
        .Count(ghost => ghost.name == "Ghost" && ghost.enabled && ghost.sprite == Me.GetComponent<SpriteRenderer>().sprite);

    [Fact]
    public void TheCarDrivesOnItsSpinningWheelsUsesItsPowerUpsRotatesIsPushedAndLaunchedByTheBoostersAndFinishes()
    {
        StartRace();
        // No bot's power-up strikes the car while it is tried out.
        GiveBots(PowerUpType.none, PowerUpType.none, PowerUpType.none);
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

        // The accelerator at x 30 pushes the car ahead; the ramp at x 42 launches it.
        Assert.True(RunUntil(() => Me.transform.position.x > 25));
        float speed = Me.ObjectRigidbody.velocity.x;
        Assert.True(RunUntil(() => Me.transform.position.x > 31));
        Assert.True(Me.ObjectRigidbody.velocity.x > speed + 5);
        Assert.True(RunUntil(() => Me.ObjectRigidbody.velocity.y > 3));
        Assert.InRange(Me.transform.position.x, 38, 44);

        // The car reaches the finish; the podium shows the first three, the end panels the results.
        Assert.True(RunUntil(() => Me.isFinished && Me.transform.position.x >= Map.Instance.GetFinishPoint().x));
        Assert.True(RunUntil(() => Host.Commands.Visible(GameObject.Find("Continue")) && Shown("RewardText") != null));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PlatformPlayer>().Length);
    }

    [Fact]
    public void TheCarPowerUpsStrikeFlipFreezeShrinkAndPushTheRacers()
    {
        StartRace();
        BasePlayer bot2 = Bots[0], bot3 = Bots[1], bot4 = Bots[2];
        // Behind the car, Bot2 drops a mine that Bot3 drives into, Bot3 an unbalancer that flips Bot4 over.
        GiveBots(PowerUpType.CarMine, PowerUpType.CarUnbalancer, PowerUpType.CarSpeeder);
        Assert.True(RunUntil(() => Hit(bot2, bot3) && bot3.GetHasRebornProtection()));
        Assert.True(RunUntil(() => Hit(bot3, bot4) && Math.Abs(((VehiclePlayer)bot4).GetRotation()) > 60));

        // The car, first, sends a missile at the second, Bot2.
        Assert.True(RunUntil(() => Me.Rank == 1 && bot2.Rank == 2));
        Use(PowerUpType.CarMissile);
        Assert.True(RunUntil(() => Hit(Me, bot2) && bot2.GetHasRebornProtection()));

        // The nitro pushes the car on; the size change shrinks the bots that can be hit, the freeze freezes them.
        float speed = Me.ObjectRigidbody.velocity.x;
        Use(PowerUpType.CarNitro);
        EngineLoop.Run(0.1f);
        Assert.True(Me.ObjectRigidbody.velocity.x > speed + 5);
        Use(PowerUpType.CarMinimalisation);
        Assert.True(RunUntil(() => Bots.Any(bot => bot.transform.localScale.x < 1)));
        Use(PowerUpType.CarFreeze);
        Assert.True(RunUntil(() => Bots.Any(bot => bot.IsFreezed)));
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
