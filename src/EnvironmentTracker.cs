/// <summary>
/// Exposes a Decide step that receives the shared decision priority list.
/// </summary>
public class EnvironmentTracker{
    public EnvironmentTracker()
    {
    }

    public void Decide(System.Collections.Generic.List<FunRaceCommons.FunRacePriority> decisions)
    {
    }
}
