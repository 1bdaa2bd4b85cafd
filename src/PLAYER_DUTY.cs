/// <summary>
/// A racer's phase as single bits in FunRacePlayerDutyComponent, the same bits as
/// BaseGameFlagManager's WAITING_TO_START, IN_GAME and FINISHED_GAME.
/// </summary>
public enum PLAYER_DUTY
{
    START = 1,
    RACE = 2,
    FINISH = 4
}
