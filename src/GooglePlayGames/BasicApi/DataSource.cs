namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source to use when loading data (such as achievements, leaderboards,
    /// etc). Google Play games can load the data from a local cache on the device or
    /// it can fetch it over the network.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache, and fetch from the network if the data isn't in the cache.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Only read from the network, don't look in the cache.
        /// </summary>
        ReadNetworkOnly,
    }

    /// <summary>
    /// On-screen location of a notification popup. Corresponds to android.view.Gravity.
    /// </summary>
    public enum Gravity
        : int
    {
        /// <summary>
        /// These are Android Gravity bit values, so they can be combined with OR: TOP |
        /// CENTER_HORIZONTAL is 49.
        /// </summary>
        TOP = 48, // android.view.Gravity.TOP
        BOTTOM = 80, // android.view.Gravity.BOTTOM
        LEFT = 3, // android.view.Gravity.LEFT
        RIGHT = 5, // android.view.Gravity.RIGHT
        /// <summary>
        /// Bit 1 is also set in LEFT (3) and RIGHT (5), so compare whole values rather than testing
        /// this bit alone.
        /// </summary>
        CENTER_HORIZONTAL = 1, // android.view.Gravity.CENTER_HORIZONTAL
    }

    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The collection of public scores.
        /// </summary>
        Public = 1, // LeaderboardVariant.COLLECTION_PUBLIC

        /// <summary>
        /// The collection of scores for the player's social circles.
        /// </summary>
        Social = 2, // LeaderboardVariant.COLLECTION_SOCIAL
    }

    /// <summary>
    /// Leaderboard start.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Starts at 1, so default(LeaderboardStart), which is 0, matches no member; the same holds
        /// for LeaderboardCollection and LeaderboardTimeSpan.
        /// </summary>
        TopScores = 1,
        PlayerCentered = 2,
    }

    /// <summary>
    /// Leaderboard time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Values must stay equal to the listed service constants; renumbering breaks that match.
        /// </summary>
        Daily = 1, // LeaderboardVariant.TIME_SPAN_DAILY
        Weekly = 2, // LeaderboardVariant.TIME_SPAN_WEEKLY
        AllTime = 3, // LeaderboardVariant.TIME_SPAN_ALL_TIME
    }

    /// <summary>
    /// Video capture mode. These constants are a proper subset of
    /// com.google.android.gms.games.video.VideoCaptureMode
    /// and MUST match the values defined there.
    /// </summary>
    public enum VideoCaptureMode
        : int
    {
        // Unknown is only valid when getting values from Play Games service.
        Unknown = -1, // VideoCaptureMode.UNKNOWN

        /// <summary>
        /// File is 0 and so the default; Unknown (-1) only appears when set explicitly.
        /// </summary>
        File = 0, // VideoCaptureMode.FILE
        Stream = 1, // VideoCaptureMode.STREAM
    }

    /// <summary>
    /// Recording overlay states.
    /// </summary>
    public enum VideoCaptureOverlayState
        : int
    {
        /// <summary>
        /// Unknown is only valid when getting values from Play Games service.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Overlay is visible to the user.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Capture has started and overlay is now hidden.
        /// </summary>
        Started = 2,

        /// <summary>
        /// The overlay has been hidden but capture is still in progress.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// Stopped and overlay dismissed.
        /// </summary>
        Dismissed = 4,
    }

    /// <summary>
    /// Video quality levels. These constants are a proper subset of
    /// com.google.android.gms.games.video.VideoQualityLevel
    /// and MUST match the values defined there.
    /// </summary>
    public enum VideoQualityLevel
        : int
    {
        /// <summary>
        /// Unknown is only valid when getting values from Play Games service.
        /// </summary>
        Unknown = -1, // VideoQualityLevel.UNKNOWN

        /// <summary>
        /// Quality rises with the value, from SD 0 to FullHD 3, so numeric comparison orders the
        /// levels and Unknown (-1) sorts below all of them.
        /// </summary>
        SD = 0, // VideoQualityLevel.SD
        HD = 1, // VideoQualityLevel.HD
        XHD = 2, // VideoQualityLevel.XHD
        FullHD = 3, // VideoQualityLevel.FULL_HD
    }
}
