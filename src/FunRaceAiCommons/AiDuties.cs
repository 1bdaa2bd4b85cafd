namespace FunRaceAiCommons
{
    internal enum AiDuties
    {
        IDLE,
        FALL_DOWN,
        USE_POWER,
        JUMP,
        DOUBLE_JUMP,
        CLIMB,
        SLIDE,
        ROTATE_UP,
        ROTATE_DOWN,
        THROW_ROPE,
        /// <summary>
        /// COUNT equals the number of duties before it (10) only while it stays last.
        /// </summary>
        COUNT,
    }
}
