namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Describes whether an event should be shown in the quest UI
    /// or hidden from the user.
    /// </summary>
    /// <remarks> This corresponds in native code to:
    /// GamesMetadata.EventDefinition.VISIBILITY_HIDDEN
    /// GamesMetadata.EventDefinition.VISIBILITY_REVEALED
    /// </remarks>
    public enum EventVisibility
    {
        /// <summary>
        /// Starts at 1, so an unset field (0) is neither Hidden nor Revealed.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }
}
