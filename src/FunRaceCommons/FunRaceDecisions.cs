namespace FunRaceCommons
{
    /// <summary>
    /// One slot per decision in NewAi's priority list; NUM_OF_DECISIONS stays last as the count.
    /// </summary>
    public enum FunRaceDecisions
    {
        JUMP,
        SLIDE,
        CLIMB,
        DOUBLE_JUMP,
        NUM_OF_DECISIONS
    }
}
