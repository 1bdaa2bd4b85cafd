namespace FunRaceCommons
{
    /// <summary>
    /// NUM_OF_DECISIONS is the count of slots in NewAi's priority list, one per decision (jump,
    /// slide, climb, double jump).
    /// </summary>
    public enum FunRaceDecisions
    {
        NUM_OF_DECISIONS = 4
    }
}
