/// <summary>
/// Same names in the same order as ERopePhysicsMaterial, so their numbers match.
/// </summary>
public enum EPhysicsMaterial
{
    idle,
    run,
    freeze,
    dead,
    lightning,
    magnet
}
