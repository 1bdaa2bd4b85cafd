using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rope race jobs: a rope bot game from the menu's play panel, raced in the host's rope scene (3).</summary>
public class RopeTests : GameTest
{
    static RopePlayer Me => (RopePlayer)Race.GetControllingPlayer();

    /// <summary>A returning user's rope bot game, from the play panel until the scripted first swing gives the inputs back.</summary>
    void StartRace()
    {
        StartBotRace("RopeMode", 3);
        Assert.True(RunUntil(() => Race != null && Race.FunRaceGameState == GameState.InGame));
        Assert.True(RunUntil(() => Me.swingAbility.lockPlayerInputs));
        Assert.True(RunUntil(() => !Me.swingAbility.lockPlayerInputs));
    }

    [Fact]
    public void TheRacerThrowsTheRopeSwingsOnItReleasesJumpsUsesAPowerUpAndFinishes()
    {
        StartRace();
        // The up button (JumpButton) throws the rope while held; it hooks the ceiling.
        Do("hold JumpButton");
        Assert.True(RunUntil(() => Me.GetIsRopeAttached()));
        Vector2 hook = Me.swingAbility.CurrentAnchor.GetPosition();
        var joint = Me.GetComponent<DistanceJoint2D>();
        float slack = 0f, lowest = 0f;
        // Hanging at the rope's length, the racer swings down and through under the hook, then up.
        Assert.True(RunUntil(() =>
        {
            slack = Math.Max(slack, Math.Abs(Vector2.Distance(Me.transform.position, hook) - joint.distance));
            lowest = Math.Min(lowest, Me.ObjectRigidbody.velocity.y);
            return Me.transform.position.x > hook.x && Me.ObjectRigidbody.velocity.y > 1f;
        }));
        Assert.True(slack < 0.1f && lowest < -1f);
        Do("release JumpButton");
        Assert.False(Me.GetIsRopeAttached() || joint.enabled);

        // The down button (SlideButton) jumps off the ground.
        Assert.True(RunUntil(() => Me.NewGroundCheck()));
        float ground = Me.transform.position.y;
        Do("hold SlideButton");
        Do("release SlideButton");
        Assert.True(RunUntil(() => Me.transform.position.y > ground + 0.5f));

        // The power-up held (the speeder or the shield a first-level character owns) is used.
        PowerUpType held = Me.lastPowerupType;
        Do("tap PowerUpButton");
        EngineLoop.Run(0.05f);
        Assert.False(Me.HasPowerup());
        Assert.True(held == PowerUpType.RopeSpeeder ? Me.ObjectRigidbody.velocity.x > 15f : Me.IsProtected);

        Assert.True(RunUntil(() => Me.finishPlace > 0 && Shown("RewardText") != null));
        Assert.True(Me.transform.position.x >= Map.Instance.GetFinishPoint().x);
    }

    [Fact]
    public void ABotsPowerUpsActOnTheOtherRacersItsMineHitsAndTheAcceleratorPushesTheRacerAhead()
    {
        StartRace();
        RopePlayer[] bots = Race.players.Where(racer => racer.isAIPlayer).Cast<RopePlayer>().ToArray();
        // Bot3 (Thunder, whose first level owns them) uses its power-ups as a racer's power-up button does; Bot4 follows it.
        RopePlayer thunder = bots[1], behind = bots[2];
        void Use(PowerUpType type) => BasePowerupManager.Instance.UsePowerUp(type, thunder.playerID);

        // Its mine, kept by the scene's collision controller, hits the bot behind; its rocket pushes it ahead of Bot2,
        // which swung as it did.
        Use(PowerUpType.RopeMine);
        var mine = UnityEngine.Object.FindObjectOfType<RopeMineView>();
        Use(PowerUpType.RopeRocket);
        Use(PowerUpType.RopeFog);
        Use(PowerUpType.RopeFreeze);
        EngineLoop.Run(0.05f);
        Assert.True(thunder.ObjectRigidbody.velocity.x > bots[0].ObjectRigidbody.velocity.x + 5);
        Assert.True(RunUntil(() => !mine.gameObject.activeSelf && behind.GetHasRebornProtection()));

        // The local racer, flying on at the speed its first swing gave it, passes the level's accelerator, which
        // speeds it up.
        Assert.True(RunUntil(() => Me.transform.position.x > 18));
        float speed = Me.ObjectRigidbody.velocity.x;
        Assert.True(RunUntil(() => Me.transform.position.x > 22));
        Assert.True(Me.ObjectRigidbody.velocity.x > speed + 3);

        // The bot's fog closes in on the local racer and its freeze, after its warning, freezes it.
        var fog = UnityEngine.Object.FindObjectOfType<RopeFogZone>();
        Assert.True(RunUntil(() => fog.transform.localScale.x < 2f));
        Assert.True(Vector2.Distance(fog.transform.position, Me.transform.position) < 0.5f);
        Assert.True(RunUntil(() => Me.IsFreezed));

        // Once it can be hit again, the propeller throws it back, then the size power-up enlarges it.
        Assert.True(RunUntil(() => Me.IsHittable(thunder.playerID)));
        Use(PowerUpType.RopePropeller);
        Assert.True(RunUntil(() => Me.ObjectRigidbody.velocity.x < 0));
        Assert.True(RunUntil(() => Me.IsHittable(thunder.playerID)));
        Use(PowerUpType.RopeIncreaseSize);
        Assert.True(Me.IsSizeChanged);
    }

    [Fact]
    public void TheRopeBotsSwingToTheFinishFromTheBehaviourOfTheirLevel()
    {
        StartRace();
        RopePlayer[] bots = Race.players.Where(racer => racer.isAIPlayer).Cast<RopePlayer>().ToArray();
        // The server stand-in's bot level for a rating of 1000.
        Assert.All(bots, bot => Assert.True(bot.GetControllerAI() is RopeAI && bot.GetControllerAI().GetCurrentAILevel() == 2));

        // Each bot throws its rope itself after the scripted first swing: hooks counted as they take hold.
        int[] hooks = new int[bots.Length];
        bool[] hooked = bots.Select(bot => bot.GetIsRopeAttached()).ToArray();
        Assert.True(RunUntil(() =>
        {
            for (int i = 0; i < bots.Length; i++)
            {
                hooks[i] += bots[i].GetIsRopeAttached() && !hooked[i] ? 1 : 0;
                hooked[i] = bots[i].GetIsRopeAttached();
            }
            return bots.All(bot => bot.isFinished);
        }));
        Assert.All(hooks, count => Assert.True(count > 0));
        Assert.All(bots, bot => Assert.True(bot.transform.position.x >= Map.Instance.GetFinishPoint().x && bot.finishTime > 0));
        Assert.True(Asked("-> 1010 {\"gametype\":2"));
        Assert.Equal(4, Requests.First(line => line.Contains("-> 1010 ")).Split("\"iskicked\":false").Length - 1);
    }
}
