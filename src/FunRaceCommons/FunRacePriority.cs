namespace FunRaceCommons
{
    /// <summary>
    /// HIGH is 0, so a lower value means a higher priority; NONE is 3.
    /// </summary>
    public enum FunRacePriority
    {
        HIGH,
        MID,
        LOW,
        NONE
    }
}
