/*
 * Behaviour for Hard, ExtremeHard and Pro: every 2 s it sets slow-down weight 1.3 when the runner
 * is behind the camera in a bot game, and 1 otherwise; the levels differ only through their
 * property sets.
 */
using UnityEngine;

public class RunnerLevel2Behaviour : AIBehaviour
{
    private Player player;

    public RunnerLevel2Behaviour(Player player)
    {
        this.player = player;
        SetManagedAI(this.player.GetControllerAI());
        dynamicBehaviourChangeTime = 2f;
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
            managedAi.SetSlowDownWeight(1.3f);
        }
        else
        {
            managedAi.SetSlowDownWeight(1f);
        }
    }
}
