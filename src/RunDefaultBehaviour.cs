using UnityEngine;

/// <summary>
/// Both overrides are empty, so this behaviour adds no actions.
/// </summary>
public class RunDefaultBehaviour : AIBehaviour
{
    Player player;

    public RunDefaultBehaviour(Player player)
    {
        this.player = player;
    }

    public override void BehaviourUpdate()
    {

    }

    public override void MakeDecision()
    {


    }
}
