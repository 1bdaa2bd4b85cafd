namespace FunRaceCommons
{
    public static class GameCommons
    {
        public const int PlayerNumber   = 4;
        /// <summary>
        /// 60 frames per second gives a frame budget of about 16.7 ms.
        /// </summary>
        public const int TargetFrameRate = 60;
    }
}
