namespace GooglePlayGames.BasicApi.Multiplayer {
    // Invitations and matches
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
