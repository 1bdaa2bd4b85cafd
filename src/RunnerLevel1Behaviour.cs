/*
 * Normal-level behaviour: binds the player's controller AI and never changes it afterwards, since
 * both updates are empty.
 */
using UnityEngine;

public class RunnerLevel1Behaviour : AIBehaviour
{
    private Player player;

    public RunnerLevel1Behaviour(Player player)
    {
        this.player = player;
        SetManagedAI(this.player.GetControllerAI());
    }

    public override void BehaviourUpdate()
    {
    }

    public override void MakeDecision()
    {
    }
}
