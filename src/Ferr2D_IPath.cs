/// <summary>
/// aFullRebuild chooses a full rebuild instead of a partial one.
/// </summary>
public interface Ferr2D_IPath
{
    void Build(bool aFullRebuild);
}
