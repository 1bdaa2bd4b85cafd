/*
 * A simple bot behaviour. It jumps every 7 seconds and re-decides every 1.5 seconds. The slow-down
 * weight becomes 1.3 when its player is behind the camera in a bot game, and 0.95 otherwise.
 */
using UnityEngine;


public class DummyRunnerBehaviour : AIBehaviour
{
    private Player player;
    private const float jumpTime = 7f;

    private float jumpCheckTimer;
    public DummyRunnerBehaviour(Player player)
    {
        this.player = player;
        // The player's AI must already exist, because SetManagedAI registers this behaviour on it
        // at once.
        SetManagedAI(this.player.GetControllerAI());
        dynamicBehaviourChangeTime = 1.5f;
    }
    public override void BehaviourUpdate()
    {
        jumpCheckTimer += Time.deltaTime;
        dynamicBehaviourTime += Time.deltaTime;
        if (jumpCheckTimer > jumpTime)
        {
            player.UpButtonClicked(true);
            jumpCheckTimer = 0;
        }
        if(dynamicBehaviourTime > dynamicBehaviourChangeTime)
        {
            MakeDecision();
            dynamicBehaviourTime = 0;
        }
        
    }

    public override void MakeDecision()
    {
        if (CameraManager.Instance.IsObjectBehindOfTheCamera(player) && Singleton<SocketTCP>.Instance.isBotGame)
        {
            //If player behind use adrenilin
            managedAi.SetSlowDownWeight(1.3f);
  
        }
        else
        {
            managedAi.SetSlowDownWeight(0.95f);
        }
    }
}
