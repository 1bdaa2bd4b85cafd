/// <summary>
/// Fourteen skill ids, 1 to 14, and the game mode each one belongs to. SpeedBonus, DoubleJump,
/// TripleJump and ShoeCollector are Run. RopeApprentice, RopeJourneyman, RopeMaster, HookCollector
/// and RopeSpeedBonus are Rope. Driver, Racer, MasterPilot, WheelCollector and CarSpeedBonus are
/// Car. GetGameType returns Run for any id outside the table, so an unknown id looks the same as a
/// Run skill.
/// </summary>
public static class SkillIdData
{
    public const int SpeedBonus = 1;
    public const int DoubleJump = 2;
    public const int TripleJump = 3;
    public const int RopeApprentice = 4;
    public const int RopeJourneyman = 5;
    public const int RopeMaster = 6;
    public const int Driver = 7;
    public const int Racer = 8;
    public const int MasterPilot = 9;
    public const int ShoeCollector = 10;
    public const int HookCollector = 11;
    public const int WheelCollector = 12;
    public const int RopeSpeedBonus = 13;
    public const int CarSpeedBonus = 14;

    public static GameType GetGameType(int skillID)
    {
        switch (skillID)
        {
            case SpeedBonus:
            case DoubleJump:
            case TripleJump:
            case ShoeCollector:
                return GameType.Run;

            case RopeApprentice:
            case RopeJourneyman:
            case RopeMaster:
            case HookCollector:
            case RopeSpeedBonus:
                return GameType.Rope;

            case Driver:
            case Racer:
            case MasterPilot:
            case WheelCollector:
            case CarSpeedBonus:
                return GameType.Car;
        }

        return GameType.Run;
    }
}
