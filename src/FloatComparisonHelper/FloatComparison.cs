using UnityEngine;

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
            return (a - b) > Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)) * EPSILON;
        }

        public static bool definitelyLessThan(float a, float b)
        {
            return (b - a) > Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)) * EPSILON;
        }
    }
}
