namespace FunRaceCommons.CharacterCommons
{
    public enum CharacterSkills
    {
        SpeedBonus = 1,

        DoubleJump = 2,
        TripleJump = 3,

        RopeApprentice = 4,
        RopeJourneyman = 5,
        RopeMaster = 6,

        Driver = 7,
        Racer = 8,

        MasterPilot = 9,

        ShoeCollector = 10,
        HookCollector = 11,
        WheelCollector = 12,

        RopeSpeedBonus = 13,
        CarSpeedBonus = 14,

        /// <summary>
        /// Skills run from 1 to 14, so Count is 15, one more than the number of skills.
        /// </summary>
        Count
    }
}
