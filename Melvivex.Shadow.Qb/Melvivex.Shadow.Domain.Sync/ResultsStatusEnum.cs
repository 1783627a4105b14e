/*
 * Result outcomes with five distinct values, 0 to 4. Every other name is an alias of one of them.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public enum ResultsStatusEnum
    {
        Success,
        Error,
        Alert,
        // Other names the modules read the values under.
        Pass = Success,
        Fail = Error,
        Failed = Error,
        Failure = Error,
        Warn = Alert,
        Warning = Alert,
        Warnings = Alert,
        /// <summary>
        /// Invalid has no explicit value, so it follows Warnings (2) and becomes 3, and InProcess
        /// then becomes 4.
        /// </summary>
        Invalid,
        SkippedInvalid = Invalid,
        Nonmatching = Invalid,
        InProcess,
	}
}
