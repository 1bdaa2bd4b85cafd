/// <summary>
/// Run, Rope and Car have the same numbers as in GameType.
/// </summary>
public enum MasteryType
{
    Run = 0,
    Rope = 1,
    Car = 2,
    Generalist = 3
}
