/*
 * Tutorial behaviour for the bot. Once the bot passes the x returned by
 * Map.Instance.GetMapPiecePercent(0.8f) while the controlled player is unfinished, it puts its AI
 * into wait mode and turns power-ups off. When that player finishes, it leaves wait mode and
 * switches to GodBot level.
 */
using UnityEngine;


public class RopeTutorialAIBehaviour : AIBehaviour
{

    private RopePlayer player;

    public RopeTutorialAIBehaviour(RopePlayer player)
    {
        this.player = player;
        SetManagedAI(player.GetControllerAI());
        // Starts with power-up use allowed; SlowDownForControlledPlayer turns it off.
        canBePowerUpUse = true;
    }

    public override void BehaviourUpdate()
    {
        if (!managedAi.controlledPlayer.isFinished) {
            SlowDownForControlledPlayer();
        }
        else { 
            managedAi.WaitForControlledPlayer(false);
            managedAi.ChangeAILevel((int)BotLevel.GodBot);
        }
    }

    public override void MakeDecision()
    {
    }

    // If you are in front of the controlled Player for tutorial It will slow down
    private void SlowDownForControlledPlayer()
    {

        if(player.objectTransform.position.x > Map.Instance.GetMapPiecePercent(0.8f))
        {
            if (!managedAi.controlledPlayer.isFinished)
            {

                managedAi.WaitForControlledPlayer(true);
                canBePowerUpUse = false;

            }
            else {
                managedAi.SetSlowDownWeight(3f);
            }
        }

    }

}
