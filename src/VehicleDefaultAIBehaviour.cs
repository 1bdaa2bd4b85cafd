/// <summary>
/// Per-update logic is empty, so only the tuning values drive it.
/// </summary>
public class VehicleDefaultAIBehaviour : AIBehaviour
{
    private VehiclePlayer player;

    public VehicleDefaultAIBehaviour(VehiclePlayer player)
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
