namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Declared in BasicApi while Invitation is in BasicApi.Multiplayer, which is why the fully
    /// qualified type name is needed.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
