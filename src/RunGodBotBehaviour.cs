/*
 * GodBot behaviour: more than once per second it sets the managed AI's slow-down weight to 2 when
 * the runner is behind the camera in a bot game, and to 1 otherwise.
 */
using UnityEngine;

public class RunGodBotBehaviour : AIBehaviour
{
    private Player player;

    public RunGodBotBehaviour(Player player)
    {
        this.player = player;
        SetManagedAI(this.player.GetControllerAI());
        dynamicBehaviourChangeTime = 1f;
    }

    public override void BehaviourUpdate()
    {
        dynamicBehaviourTime += Time.deltaTime;
        if (dynamicBehaviourTime > dynamicBehaviourChangeTime)
        {
            MakeDecision();
            dynamicBehaviourTime = 0;
        }
    }

    public override void MakeDecision()
    {
        if (CameraManager.Instance.IsObjectBehindOfTheCamera(player) && Singleton<SocketTCP>.Instance.isBotGame)
        {
            managedAi.SetSlowDownWeight(2f);
        }
        else
        {
            managedAi.SetSlowDownWeight(1f);
        }
    }
}
