public class CarSkillSetter : SkillSetter
{
    private VehiclePlayer player;

    public CarSkillSetter(VehiclePlayer player)
    {
        this.player = player;
    }

    public override void SetSkills()
    {
        // Each call reads the torque the previous call stored, so the three bonuses stack on one
        // another instead of each applying to the base torque.
        SetCarTorqueSkill(player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.Driver));
        SetCarTorqueSkill(player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.Racer));
        SetCarTorqueSkill(player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.MasterPilot));

        int speedAdd = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.CarSpeedBonus);
        // Zero or negative values leave the top wheel speed unchanged.
        if (speedAdd > 0)
        {
            SetCharacterSpeedBonus(speedAdd);
        }

    }

    private void SetCarTorqueSkill(int percantage)
    {
        float torque = player.RotateCarTorque;
        float add = GetPercantageOf(torque, percantage);
        torque += add;
        player.RotateCarTorque = torque;
    }

    public override void SetCharacterSpeedBonus(int speedBonusPercantage)
    {
        float maxVelocity = player.MaxWheelAngularVelocity;
        float add = GetPercantageOf(maxVelocity, speedBonusPercantage);
        maxVelocity += add;
        player.MaxWheelAngularVelocity = maxVelocity;
    }
}
