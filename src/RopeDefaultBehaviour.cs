/*
 * Empty behaviour that only registers itself with the player's controller AI; its update and
 * decision steps do nothing.
 */
using UnityEngine;

public class RopeDefaultBehaviour : AIBehaviour
{
    private RopePlayer player;

    public RopeDefaultBehaviour(RopePlayer player)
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
