/// <summary>
/// In-race action numbers: positions go on 5001 (over UDP), actions on 5002 (BasePlayer.InGameActionNumber).
/// </summary>
public enum GameAction
{
    CLIENT_HERE_IS_PLAYER_POSITIONS = 5001,
    IN_GAME_ACTION = 5002
}
