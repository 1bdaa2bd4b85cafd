public class RopeSkillSetter :SkillSetter
{
    private RopePlayer player;


    public RopeSkillSetter(RopePlayer player)
    {
        this.player = player;
    }

    public override void SetSkills()
    {
        int ropeApprentice = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.RopeApprentice);
        int ropeJourneyman = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.RopeJourneyman);
        int ropeMaster = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.RopeMaster);
        int speedAdd = player.GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills.RopeSpeedBonus);


        // The rope tiers are exclusive: only the highest tier with a positive value applies,
        // checked in order master, journeyman, apprentice.
        if (ropeMaster > 0)
        {
            SetCharacterRopeStrechingSpeed(ropeMaster);
        }
        else if (ropeJourneyman > 0)
        {
            SetCharacterRopeStrechingSpeed(ropeJourneyman);
        }
        else if (ropeApprentice > 0)
        {
            SetCharacterRopeStrechingSpeed(ropeApprentice);
        }

        // The air speed bonus is applied independently of the rope tier chosen above.
        if (speedAdd > 0)
        {
            SetCharacterSpeedBonus(speedAdd);
        }


    }




    /// <summary>
    /// Changes the rope stretching force, starting from its current value, so calling this twice
    /// compounds the bonus.
    /// </summary>
    private void SetCharacterRopeStrechingSpeed(int percantage)
    {
        float strechSpeed = player.GetRopeSctrechingForce();
        float plusPercantage = GetPercantageOf(strechSpeed, percantage);
        strechSpeed += plusPercantage;
        player.SetRopeStrechingForce(strechSpeed);
    }

    public override void SetCharacterSpeedBonus(int speedBonusPercantage)
    {
        float maxSpeed = player.GetMaxSpeedOnAir();
        float plusPercantage = GetPercantageOf(maxSpeed, speedBonusPercantage);
        maxSpeed += plusPercantage;
        player.SetMaxSpeedOnAir(maxSpeed);

    }


}
