/*
 * Asset holding the sprites for skills and game-mode backgrounds, with lookups keyed by
 * SkillIdData ids and by GameType. GetSkillIcon and GetSkillBarLevel share the same fourteen skill
 * cases. Unknown ids give NullIcon and bar level 0, and GetBackground gives null for any mode
 * other than Run, Rope and Car.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Skills Icon Data")]
public class SkillIconData : ScriptableObject
{
    public Sprite SpeedBonusIcon;
    public Sprite DoubleJumpIcon;
    public Sprite TrippleJumpIcon;
    public Sprite RopeApprenticeIcon;
    public Sprite RopeJourneymanIcon;
    public Sprite RopeMasterIcon;
    public Sprite DriverIcon;
    public Sprite RacerIcon;
    public Sprite MasterPilotIcon;
    public Sprite ShoeCollectorIcon;
    public Sprite HookCollectorIcon;
    public Sprite WheelCollectorIcon;
    public Sprite RopeSpeedBonusIcon;
    public Sprite CarSpeedBonusIcon;
    public Sprite NullIcon;
    public Sprite BackgroundRun;
    public Sprite BackgroundRope;
    public Sprite BackgroundCar;

    /// <summary>
    /// Each SkillIdData constant has its own sprite field. Any other id falls through to NullIcon,
    /// not to null.
    /// </summary>
    public Sprite GetSkillIcon(int skillId)
    {
        switch (skillId)
        {
            case SkillIdData.SpeedBonus:
                return SpeedBonusIcon;

            case SkillIdData.DoubleJump:
                return DoubleJumpIcon;

            case SkillIdData.TripleJump:
                return TrippleJumpIcon;

            case SkillIdData.RopeApprentice:
                return RopeApprenticeIcon;

            case SkillIdData.RopeJourneyman:
                return RopeJourneymanIcon;

            case SkillIdData.RopeMaster:
                return RopeMasterIcon;

            case SkillIdData.Driver:
                return DriverIcon;

            case SkillIdData.Racer:
                return RacerIcon;

            case SkillIdData.MasterPilot:
                return MasterPilotIcon;

            case SkillIdData.ShoeCollector:
                return ShoeCollectorIcon;

            case SkillIdData.HookCollector:
                return HookCollectorIcon;

            case SkillIdData.WheelCollector:
                return WheelCollectorIcon;

            case SkillIdData.RopeSpeedBonus:
                return RopeSpeedBonusIcon;

            case SkillIdData.CarSpeedBonus:
                return CarSpeedBonusIcon;
        }

        return NullIcon;
    }

    /// <summary>
    /// RopeApprentice and Driver give bar level 1. DoubleJump, RopeJourneyman and Racer give 2,
    /// every other listed skill gives 3, and ids outside the table give 0.
    /// </summary>
    public int GetSkillBarLevel(int skillId)
    {
        switch (skillId)
        {
            case SkillIdData.SpeedBonus:
                return 3;

            case SkillIdData.DoubleJump:
                return 2;

            case SkillIdData.TripleJump:
                return 3;

            case SkillIdData.RopeApprentice:
                return 1;

            case SkillIdData.RopeJourneyman:
                return 2;

            case SkillIdData.RopeMaster:
                return 3;

            case SkillIdData.Driver:
                return 1;

            case SkillIdData.Racer:
                return 2;

            case SkillIdData.MasterPilot:
                return 3;

            case SkillIdData.ShoeCollector:
                return 3;

            case SkillIdData.HookCollector:
                return 3;

            case SkillIdData.WheelCollector:
                return 3;

            case SkillIdData.RopeSpeedBonus:
                return 3;

            case SkillIdData.CarSpeedBonus:
                return 3;
        }

        return 0;
    }

    /// <summary>
    /// Returns null, not a default sprite, for a GameType outside the three cases.
    /// </summary>
    public Sprite GetBackground(GameType gameType)
    {
        switch (gameType)
        {
            case GameType.Run:
                return BackgroundRun;

            case GameType.Rope:
                return BackgroundRope;

            case GameType.Car:
                return BackgroundCar;
        }

        return null;
    }
}
