using System;

namespace FloatComparisonHelper
{
    /// <summary>
    /// Comparisons with a tolerance relative to the larger magnitude, so values that differ only by
    /// float rounding are neither greater nor less than each other.
    /// </summary>
    public static class FloatComparison
    {
        private const float EPSILON = 1e-6f;

        public static bool definitelyGreaterThan(float a, float b)
        {
            return (a - b) > Math.Max(Math.Abs(a), Math.Abs(b)) * EPSILON;
        }

        public static bool definitelyLessThan(float a, float b)
        {
            return (b - a) > Math.Max(Math.Abs(a), Math.Abs(b)) * EPSILON;
        }
    }
}
