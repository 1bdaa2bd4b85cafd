namespace FunRaceCommons
{
    public static class PowerUpCommons
    {
        /// <summary>
        /// Each matches the first value of its mode's band in PowerUpType: RunSpeeder 1,
        /// RopeSpeeder 101, CarSpeeder 201.
        /// </summary>
        public const int            RunPowerUpsStartPoint  = 1;
        public const int            RopePowerUpsStartPoint = 101;
        public const int            CarPowerUpsStartPoint  = 201;
    }
}
