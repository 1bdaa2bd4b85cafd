// Stand-in of Google Play Games and its Gms wrappers (GooglePlayGames.BasicApi.*, Com.Google.Android.Gms.*): only the
// types that the library files kept in src name; nothing calls them, so they are empty.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    /// <summary>The library limits R to its Result interface, which lives in src, out of this assembly's reach.</summary>
    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    /// <summary>The library's class implements Stats_LoadPlayerStatsResult (in src, out of reach); nothing needs it.</summary>
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
