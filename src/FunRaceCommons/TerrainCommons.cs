using UnityEngine;

namespace FunRaceCommons
{
    public static class TerrainCommons
    {
        /// <summary>
        /// These are plain bytes, not an enum; spring at 0 is also the value of an unset byte.
        /// </summary>
        public const byte WEATHER_SPRING = 0;
        public const byte WEATHER_WINTER = 1;
        public const byte WEATHER_DESERT = 2;
    }

    
}
