using System.Runtime.CompilerServices;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// GAErrorSeverity
    /// </summary>
    public enum GAErrorSeverity
    {
        /// <summary>
        /// Undefined is first in each of these enums, so an unset field reads as Undefined.
        /// </summary>
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    /// <summary>
    /// GAGender
    /// </summary>
    public enum GAGender
    {
        Undefined,
        /// <summary>
        /// Unlike the other members these are lowercase, and ToString returns them as written.
        /// </summary>
        male,
        female
    }

    /// <summary>
    /// GAProgressionStatus
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    /// <summary>
    /// GAResourceFlowType
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
}
