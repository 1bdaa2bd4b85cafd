using UnityEngine;

public class RopeBehaviourBuilder : BehaviourBuilder
{
    private RopePlayer player;

    public RopeBehaviourBuilder(RopePlayer player)
    {
        this.player = player;
    }

    public override void SetupBehaviour(int level)
    {
        // Only levels -1 to 5 are handled; any other value sets up no behaviour.
        switch (level)
        {
            // 教学关卡
            case (int)BotLevel.TutorialAI:
                RopeTutorialAIBehaviour tutorialAIBehaviour = new RopeTutorialAIBehaviour(player);
                // Same tuning as level 0; only the behaviour type differs.
                InitBehaviour(tutorialAIBehaviour, new RopeAILevel(0.25f, 0.8f, 0.25f, 170f, 1f));
                break;
            case (int)BotLevel.Noob:
                // Levels 0 to 4 lower the first value from 0.25 to 0; the second, third and last
                // values stay fixed.
                RopeDefaultBehaviour level0 = new RopeDefaultBehaviour(player);
                InitBehaviour(level0, new RopeAILevel(0.25f, 0.8f, 0.25f, 170f, 1f));
                break;
            case (int)BotLevel.Normal:
                RopeDefaultBehaviour level1 = new RopeDefaultBehaviour(player);
                InitBehaviour(level1, new RopeAILevel(0.2f, 0.8f, 0.25f, 170f, 1f));
                break;
            case (int)BotLevel.Hard:
                RopeDefaultBehaviour level2 = new RopeDefaultBehaviour(player);
                InitBehaviour(level2, new RopeAILevel(0.15f, 0.8f, 0.25f, 165f, 1f));
                break;
            case (int)BotLevel.ExtremeHard:
                RopeDefaultBehaviour level3 = new RopeDefaultBehaviour(player);
                InitBehaviour(level3, new RopeAILevel(0.1f, 0.8f, 0.25f, 161f, 1f));
                break;
            case (int)BotLevel.Pro:
                RopeDefaultBehaviour level4 = new RopeDefaultBehaviour(player);
                InitBehaviour(level4, new RopeAILevel(0f, 0.8f, 0.25f, 162f, 1f));
                break;
            case (int)BotLevel.GodBot:
                RopeGodBotBehaviour godBot = new RopeGodBotBehaviour(player);
                // Same tuning as level 4 apart from the last value, 1.3 instead of 1.
                InitBehaviour(godBot, new RopeAILevel(0f, 0.8f, 0.25f, 162f, 1.3f));
                break;
        }
    }
}
