/*
 * Holds one property set per bot level. For a requested level it creates the matching runner
 * behaviour for the player and passes it with that set to InitBehaviour. The sets are rebuilt for
 * each builder, and RunAI makes a new builder on every level change. Hard, ExtremeHard and Pro
 * share one behaviour class and differ only in their sets.
 */
using UnityEngine;

public class RunBehaviourBuilder : BehaviourBuilder
{
    private Player player;

    /// <summary>
    /// One set per level; a level the switch does not list falls back to defaultLevelStruct.
    /// </summary>
    private RunAIBehaviourStruct tutorialStruct;
    private RunAIBehaviourStruct level0Struct;
    private RunAIBehaviourStruct level1Struct;
    private RunAIBehaviourStruct level2Struct;
    private RunAIBehaviourStruct level3Struct;
    private RunAIBehaviourStruct level4Struct;
    private RunAIBehaviourStruct level5Struct;
    private RunAIBehaviourStruct defaultLevelStruct;

    public RunBehaviourBuilder(Player player)
    {
        this.player = player;
        SetRunPropertyContainers();
    }

    /// <summary>
    /// From Noob to GodLike the front and slide look-ahead distances grow or hold and the powerup
    /// delay mostly shrinks, so stronger bots react earlier and press powerups sooner.
    /// </summary>
    private void SetRunPropertyContainers()
    {
        //tutorial
        tutorialStruct = new RunAIBehaviourStruct();
        // A very short look-ahead (1 front, 0.1 slide) and a 25 s powerup delay keep the tutorial
        // runner late to react.
        tutorialStruct.SpaceJump = true;
        tutorialStruct.FrontCheckDistance = 1f;
        tutorialStruct.SlideCheckDistance = 0.1f;
        tutorialStruct.PowerUpUsageRate = 25f;
        tutorialStruct.ClimbingRate = 0.25f;
        tutorialStruct.UpWallCheckDistance = 2f;
        tutorialStruct.JumpRate = 0.9f;
        tutorialStruct.SlowDownWeight = 1f;

        //Noob
        level0Struct = new RunAIBehaviourStruct();
        // SpaceJump off: FrontTerrainControl never jumps gaps from the ground at this level.
        level0Struct.SpaceJump = false;
        level0Struct.FrontCheckDistance = 2f;
        level0Struct.SlideCheckDistance = 0.4f;
        level0Struct.PowerUpUsageRate = 1f;
        level0Struct.ClimbingRate = 0.05f;
        level0Struct.UpWallCheckDistance = 2f;
        level0Struct.JumpRate = 0.9f;
        // Below 1; passed to SetSlowDownWeight when the set is applied.
        level0Struct.SlowDownWeight = 0.95f;

        //Normal
        level1Struct = new RunAIBehaviourStruct();
        level1Struct.SpaceJump = true;
        level1Struct.FrontCheckDistance = 3.5f;
        level1Struct.SlideCheckDistance = 0.8f;
        level1Struct.PowerUpUsageRate = 0.3f;
        level1Struct.ClimbingRate = 0.04f;
        level1Struct.UpWallCheckDistance = 2f;
        level1Struct.JumpRate = 0.4f;
        level1Struct.SlowDownWeight = 1f;

        //Hard
        level2Struct = new RunAIBehaviourStruct();
        level2Struct.SpaceJump = true;
        level2Struct.FrontCheckDistance = 4f;
        level2Struct.SlideCheckDistance = 1.7f;
        level2Struct.PowerUpUsageRate = 0.2f;
        level2Struct.ClimbingRate = 0.03f;
        level2Struct.UpWallCheckDistance = 2f;
        level2Struct.JumpRate = 0.3f;
        level2Struct.SlowDownWeight = 1f;

        // ExtremeHard: like Hard with a slightly longer slide look-ahead, but with a 0.5 s powerup
        // delay.
        level3Struct = new RunAIBehaviourStruct();
        level3Struct.SpaceJump = true;
        level3Struct.FrontCheckDistance = 4f;
        level3Struct.SlideCheckDistance = 1.8f;
        level3Struct.PowerUpUsageRate = 0.5f;
        level3Struct.ClimbingRate = 0.05f;
        level3Struct.UpWallCheckDistance = 2f;
        level3Struct.JumpRate = 0.2f;
        level3Struct.SlowDownWeight = 1f;

        //PRO
        level4Struct = new RunAIBehaviourStruct();
        level4Struct.SpaceJump = true;
        level4Struct.FrontCheckDistance = 4.5f;
        level4Struct.SlideCheckDistance = 2.5f;
        // Zero delay: a held powerup is pressed almost at once.
        level4Struct.PowerUpUsageRate = 0f;
        level4Struct.ClimbingRate = 0.02f;
        level4Struct.UpWallCheckDistance = 2f;
        level4Struct.JumpRate = 0f;
        level4Struct.SlowDownWeight = 1f;

        //GodLike
        level5Struct = new RunAIBehaviourStruct();
        // GodLike: the longest front look-ahead, a taller up-wall check (3) and the highest
        // slow-down weight of the fixed sets.
        level5Struct.SpaceJump = true;
        level5Struct.FrontCheckDistance = 5f;
        level5Struct.SlideCheckDistance = 2.5f;
        level5Struct.PowerUpUsageRate = 0f;
        level5Struct.ClimbingRate = 0.02f;
        level5Struct.UpWallCheckDistance = 3f;
        level5Struct.JumpRate = 0f;
        level5Struct.SlowDownWeight = 1.3f;

        // Same values as Pro; used for levels the switch does not list.
        defaultLevelStruct = new RunAIBehaviourStruct();
        defaultLevelStruct.SpaceJump = true;
        defaultLevelStruct.FrontCheckDistance = 4.5f;
        defaultLevelStruct.SlideCheckDistance = 2.5f;
        defaultLevelStruct.PowerUpUsageRate = 0f;
        defaultLevelStruct.ClimbingRate = 0.02f;
        defaultLevelStruct.UpWallCheckDistance = 2f;
        defaultLevelStruct.JumpRate = 0f;
        defaultLevelStruct.SlowDownWeight = 1f;
    }

    /// <summary>
    /// Each case creates a new behaviour bound to the player; RunnerLevel1Behaviour serves both
    /// Normal and the default case.
    /// </summary>
    public override void SetupBehaviour(int level)
    {
        switch (level)
        {
            case (int)BotLevel.TutorialAI:
                RunTutorialAIBehaviour tutorialBehaviour = new RunTutorialAIBehaviour(player);
                InitBehaviour(tutorialBehaviour, tutorialStruct);
                break;
            case (int)BotLevel.Noob:
                DummyRunnerBehaviour dummyRunBehaviour = new DummyRunnerBehaviour(player);
                InitBehaviour(dummyRunBehaviour, level0Struct);
                break;
            case (int)BotLevel.Normal:
                RunnerLevel1Behaviour normalBehaviour = new RunnerLevel1Behaviour(player);
                InitBehaviour(normalBehaviour, level1Struct);
                break;
            case (int)BotLevel.Hard:
                RunnerLevel2Behaviour hardBehaviour = new RunnerLevel2Behaviour(player);
                InitBehaviour(hardBehaviour, level2Struct);
                break;
            case (int)BotLevel.ExtremeHard:
                RunnerLevel2Behaviour level3Behaviour = new RunnerLevel2Behaviour(player);
                InitBehaviour(level3Behaviour, level3Struct);
                break;
            case (int)BotLevel.Pro:
                RunnerLevel2Behaviour level4Behaviour = new RunnerLevel2Behaviour(player);
                InitBehaviour(level4Behaviour, level4Struct);
                break;
            case (int)BotLevel.GodBot:
                RunGodBotBehaviour godBotBehaviour = new RunGodBotBehaviour(player);
                InitBehaviour(godBotBehaviour, level5Struct);
                break;
            default:
                RunnerLevel1Behaviour defaultAIBehaviour = new RunnerLevel1Behaviour(player);
                InitBehaviour(defaultAIBehaviour, defaultLevelStruct);
                break;
        }
    }
}
