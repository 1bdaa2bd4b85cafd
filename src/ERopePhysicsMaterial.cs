/// <summary>
/// Keep in step with EPhysicsMaterial, which lists the same names in the same order.
/// </summary>
public enum ERopePhysicsMaterial
{
    idle,
    run,
    freeze,
    dead,
    lightning,
    magnet
}
