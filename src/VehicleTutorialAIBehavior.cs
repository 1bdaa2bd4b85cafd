using UnityEngine;

public class VehicleTutorialAIBehavior : AIBehaviour
{
    private VehiclePlayer player;
    private bool stopThePlayer;

    public VehicleTutorialAIBehavior(VehiclePlayer player)
    {
        this.player = player;
    }

    public override void BehaviourUpdate()
    {
        // Until the controlled player finishes, the AI waits near the end. After that it stops
        // waiting and moves to level 5.
        if (!managedAi.controlledPlayer.isFinished)
        {
            SlowDownForControlledPlayer();
        }
        else
        {
            managedAi.WaitForControlledPlayer(false);
            stopThePlayer = false;
            managedAi.ChangeAILevel((int)BotLevel.GodBot);
        }

        if (stopThePlayer)
        {
            StopThePlayer();
        }
    }

    public override void MakeDecision()
    {
    }
    
    void SlowDownForControlledPlayer()
    {
        // Waiting starts once this car passes the x-position at 75% of the map.
        if (player.objectTransform.position.x > Map.Instance.GetMapPiecePercent(0.75f))
        {
            if (!managedAi.controlledPlayer.isFinished)
            {
                managedAi.WaitForControlledPlayer(true);
                stopThePlayer = true;
            }
            else
            {
                managedAi.SetSlowDownWeight(2);
                stopThePlayer = false;
            }
        }
    }

    private void StopThePlayer()
    {
        // Each rank adds a one-unit gap. Example: player at x 100, this car at 103, rank 2 gives
        // -5.
        float distance = managedAi.controlledPlayer.objectTransform.position.x -
                         player.objectTransform.position.x -
                         player.Rank * 1f;
        if (distance < 0)
        {
            float speed = player.ObjectRigidbody.velocity.x - 0.5f;

            // Velocity is lowered only while the result stays positive, so braking never reverses
            // the car.
            if (speed > 0)
            {
                player.ObjectRigidbody.velocity = new Vector2(speed, player.ObjectRigidbody.velocity.y);
            }
            
            // Lerp clamps its factor to 0..1, so any negative distance gives weight 0.
            managedAi.SetSlowDownWeight(Mathf.Lerp(0, 1f, distance));
        }
        else
        {
            managedAi.SetSlowDownWeight(1f);
        }
    }
}
