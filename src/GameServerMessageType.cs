/// <summary>
/// Buttons send paired Down and Up messages. Values are implicit, so append new types at the end.
/// </summary>
public enum GameServerMessageType
{
    StartGame,
    PositionUpdate,
    PlayerFinish,
    ControlButton1Down,
    ControlButton1Up,
    ControlButton2Down,
    ControlButton2Up,
    ControlButton3Down,
    ControlButton3Up,
    HitPowerUp,
    PowerUpToTake,
    DoubleJump,
    TripleJump,
    Climbing,
    ActualPosition,
    None
}
