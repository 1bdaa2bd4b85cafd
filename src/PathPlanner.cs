/// <summary>
/// Exposes a Decide step that receives the shared decision priority list.
/// </summary>
public class PathPlanner{
    public PathPlanner()
    {
    }

    public void Decide(System.Collections.Generic.List<FunRaceCommons.FunRacePriority> decisions)
    {
    }
}
