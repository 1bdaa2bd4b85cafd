public class RunSkillSetter : SkillSetter
{
    private Player player;

    public RunSkillSetter(Player player)
    {
        this.player = player;
    }


    public override void SetSkills()
    {
        // There is no positive check here, so a zero value is still passed through to the setter.
        SetCharacterSpeedBonus(player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.SpeedBonus));
        SetCharacterJumpCount();


    }

    public override void SetCharacterSpeedBonus(int speedBonusPercantage)
    {
        float maxSpeed = player.GetMaxSpeed();
        float plusPercantage = GetPercantageOf(maxSpeed, speedBonusPercantage);
        maxSpeed += plusPercantage;
        player.SetMaxSpeed(maxSpeed);

    }



    /// <summary>
    /// The skill values are used directly as jump counts. The result is the larger of the two,
    /// never below 1. For example, DoubleJump 2 and TripleJump 0 give 2 jumps.
    /// </summary>
    private void SetCharacterJumpCount()
    {
        int currentMax = 1;
        int doubleJump = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.DoubleJump);
        int tripleJump = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.TripleJump);


        if (doubleJump > currentMax)
        {
            currentMax = doubleJump;
        }
        if (tripleJump > currentMax)
        {
            currentMax = tripleJump;
        }


        player.SetJumpCount(currentMax);

    }






}
