/// <summary>
/// Numbers follow declaration order, so Starting (2) is above InGame (1).
/// </summary>
public enum GameState
{
    WaitingPlayers,
    InGame,
    Starting,
    Finish
}
