namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface for handling discovery of a remote endpoint. Provides a callback
    /// for when endpoints are discovered or lost.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// The parameters specifying the endpoint found.
        /// </summary>
        /// <returns>A struct containing the parameters.</returns>
        /// <param name="discoveredEndpoint">Discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);


        /// <summary>
        /// Called when a previously discovered endpoint has disconnected or is
        /// no longer available for connections.
        /// </summary>
        /// <param name="lostEndpointId">An identifier for the remote endpoint that was lost.</param>
        /// <returns>The OnEndpointLost parameters.</returns>
        void OnEndpointLost(string lostEndpointId);
    }
}
