namespace FunRaceCommons
{
    public static class Commons
    {
        /// <summary>
        /// The platform sent as Device in analytics records.
        /// </summary>
        public enum DeviceTypeEnum
        {
            Android,
            Apple,
            Undefined
        }
    }
}
