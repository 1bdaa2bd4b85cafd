/*
 * Tutorial behaviour: every 1.5 s it sets slow-down weight 1.3 when the runner is behind the
 * camera and 1 otherwise. Every frame while the controlled player is still running,
 * SlowDownForControlledPlayer overrides that weight past 80% of the map. Once the player finishes
 * it switches the runner to GodBot.
 */
using UnityEngine;

public class RunTutorialAIBehaviour : AIBehaviour
{
    private Player player;

    public RunTutorialAIBehaviour(Player player)
    {
        this.player = player;
        SetManagedAI(this.player.GetControllerAI());
        dynamicBehaviourChangeTime = 1.5f;
    }

    public override void BehaviourUpdate()
    {
        dynamicBehaviourTime += Time.deltaTime;
        if (dynamicBehaviourTime > dynamicBehaviourChangeTime)
        {
            dynamicBehaviourTime = 0;
            MakeDecision();
        }

        if (!managedAi.controlledPlayer.isFinished)
        {
            SlowDownForControlledPlayer();
        }
        else
        {
            managedAi.ChangeAILevel((int)BotLevel.GodBot);
        }
    }

    public override void MakeDecision()
    {
        if (CameraManager.Instance.IsObjectBehindOfTheCamera(player))
        {
            managedAi.SetSlowDownWeight(1.3f);
        }
        else
        {
            managedAi.SetSlowDownWeight(1f);
        }
    }

    private void SlowDownForControlledPlayer()
    {
        if (player.objectTransform.position.x > Map.Instance.GetMapPiecePercent(0.8f))
        {
            // Gap to the controlled player minus rank. Lerp clamps t to 0 to 1, so any negative
            // gap gives weight 0: equal x at rank 1 gives -1 and weight 0. A gap of 0.4 gives 1.6,
            // and 1 or more gives 2.5.
            float distCal = managedAi.controlledPlayer.objectTransform.position.x - player.objectTransform.position.x - (player.Rank * 1f);

            if (distCal < 0)
            {
                managedAi.SetSlowDownWeight(Mathf.Lerp(0f, 1f, distCal));
            }
            else
            {
                managedAi.SetSlowDownWeight(Mathf.Lerp(1f, 2.5f, distCal));
            }
        }
    }
}
