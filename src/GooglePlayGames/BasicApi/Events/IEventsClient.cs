using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Client for the Events API. This allows you to update the number of times
    /// a particular event has occurred from the user's perspective. This may
    /// unlock achievements or trigger other game behaviours.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events, regardless of quest association or visibility.
        /// </summary>
        /// <param name="source">Data source.</param>
        /// <param name="callback">Callback invoked with the fetch results.</param>
        void FetchAllEvents(DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the event with the given ID.
        /// </summary>
        /// <param name="source">Data source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback invoked with the fetch result.</param>
        void FetchEvent(DataSource source, string eventId,
            System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the number of times an event has happened,
        /// both from the perspective of the local user on the local
        /// device, and the perspective of the game overall. Asynchronously
        /// uploads the increment to the events service in the cloud.
        /// </remarks>
        /// <param name="eventId">The ID attached to the event.</param>
        /// <param name="stepsToIncrement">The number of times the event has
        /// occured since it was last incremented.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
