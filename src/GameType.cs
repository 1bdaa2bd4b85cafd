/// <summary>
/// Run 0, Rope 1 and Car 2 match the first three MasteryType values.
/// </summary>
public enum GameType
{
    Run,
    Rope,
    Car
}
