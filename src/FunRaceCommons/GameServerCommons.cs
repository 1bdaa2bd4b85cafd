namespace FunRaceCommons
{
    public static class GameServerCommons
    {
        public const int RUN_GAME_TYPE  = 1;
        public const int ROPE_GAME_TYPE = 2;
        public const int CAR_GAME_TYPE  = 3;
        
        /// <summary>
        /// Reward codes reuse the numbers 1–3 that game types use, so a bare 1 means chest or run
        /// only by context.
        /// </summary>
        public const int CHEST_REWARD       = 1;
        public const int GOLD_REWARD        = 2;
        public const int DIAMOND_REWARD     = 3;
        public const int RUN_TOKEN_REWARD   = 4;
        public const int ROPE_TOKEN_REWARD  = 5;
        public const int CAR_TOKEN_REWARD   = 6;
    }
}
