using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Being a Result, it also exposes getStatus alongside getPlayerStats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
