public class VehicleBehaviourBuilder : BehaviourBuilder
{
    private VehiclePlayer player;

    public VehicleBehaviourBuilder(VehiclePlayer player)
    {
        this.player = player;
    }

    /// <summary>
    /// Every branch wires things the same way: the behaviour is given the controller AI before
    /// being handed to it, so managedAi is set before any update runs. Only the tuning values
    /// differ between levels.
    /// </summary>
    public override void SetupBehaviour(int level)
    {
        switch (level)
        {
            // Tutorial level. Its tuning matches level 3. Once the human finishes, the tutorial
            // behaviour moves the AI to level 5.
            case (int)BotLevel.TutorialAI:
                VehicleTutorialAIBehavior tutorialBehaviour = new VehicleTutorialAIBehavior(player);
                tutorialBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(tutorialBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(20, 20, 1, 40, -20, 20, 5, 3, 1));
                break;
            case (int)BotLevel.Noob:
                VehicleDefaultAIBehaviour rookieBehaviour = new VehicleDefaultAIBehaviour(player);
                rookieBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(rookieBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(25, 25, 8, 100, -60, -10, 1, 10, 0.95f));
                break;
            case (int)BotLevel.Normal:
                VehicleDefaultAIBehaviour rookieSpeedBehaviour = new VehicleDefaultAIBehaviour(player);
                rookieSpeedBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(rookieSpeedBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(35, 35, 7, 80, -50, 0, 2, 8, 1));
                break;
            case (int)BotLevel.Hard:
                VehicleDefaultAIBehaviour proBehaviour = new VehicleDefaultAIBehaviour(player);
                proBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(proBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(20, 20, 1, 60, 30, 70, 4, 4, 1));
                break;
            case (int)BotLevel.ExtremeHard:
                VehicleDefaultAIBehaviour proSpeedBehaviour = new VehicleDefaultAIBehaviour(player);
                proSpeedBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(proSpeedBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(20, 20, 1, 40, -20, 20, 5, 3, 1));
                break;
            case (int)BotLevel.Pro:
                VehicleDefaultAIBehaviour bossBehaviour = new VehicleDefaultAIBehaviour(player);
                bossBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(bossBehaviour);
                // Levels 4 and 5 differ only in the last value, 1 versus 2.
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(0, 0, 8, 0, -10, 10, 10, 1, 1f));
                break;
            case (int)BotLevel.GodBot:
                VehicleDefaultAIBehaviour bossSpeedBehaviour = new VehicleDefaultAIBehaviour(player);
                bossSpeedBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(bossSpeedBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(0, 0, 8, 0, -10, 10, 10, 1, 2));
                break;
            // Any unlisted level, including negatives other than -1, gets the same values as level
            // 4.
            default:
                VehicleDefaultAIBehaviour defaultBehaviour = new VehicleDefaultAIBehaviour(player);
                defaultBehaviour.SetManagedAI(player.GetControllerAI());
                player.GetControllerAI().SetAIBehaviour(defaultBehaviour);
                player.GetControllerAI().SetAIProperties(new VehicleAILevel(0, 0, 8, 0, -10, 10, 10, 1, 1));
                break;
        }
    }
}
