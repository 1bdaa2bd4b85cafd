// Stand-in of PlatformerMotor2D (global namespace): nothing moves; the motor keeps the values and requests it is given.
// Only the asset's sample controller (src/PlayerController2D.cs) uses it.
using UnityEngine;

public class PlatformerMotor2D : MonoBehaviour
{
    public enum MotorState
    {
        OnGround,
        FreedomState
    }

    public enum LadderZone
    {
        Top,
        Bottom
    }

    public bool enableOneWayPlatforms = true;
    public bool oneWayPlatformsAreWalls = true;

    public MotorState motorState { get; private set; }
    public LadderZone ladderZone { get; private set; }
    public bool jumpingHeld { get; set; }
    public bool fallFast { get; set; }
    public float normalizedXMovement { get; set; }
    public float normalizedYMovement { get; set; }

    /// <summary>Set by Jump and Dash; nothing consumes them.</summary>
    public bool jumpRequested { get; private set; }
    public bool dashRequested { get; private set; }
    public bool restrictedAreaEnabled { get; private set; }

    public bool IsOnLadder() => false;

    public void Jump() => jumpRequested = true;

    public void Dash() => dashRequested = true;

    public void FreedomStateEnter() => motorState = MotorState.FreedomState;

    public void EnableRestrictedArea() => restrictedAreaEnabled = true;

    public void DisableRestrictedArea() => restrictedAreaEnabled = false;
}
