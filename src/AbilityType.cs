/// <summary>
/// Jump abilities for the run and rope modes.
/// </summary>
public enum AbilityType
{
    runJump,
    ropeJump,
}
