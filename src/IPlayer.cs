/// <summary>
/// A racer's name, id and race time, plus hooks to start and finish.
/// </summary>
public interface IPlayer
{
    string Nickname { get; }
    long RaceTime { get; }
    int PlayerID { get; }
    void StartGame();
    void FinishGame();
}
