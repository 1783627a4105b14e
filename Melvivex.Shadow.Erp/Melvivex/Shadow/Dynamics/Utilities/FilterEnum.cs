using System.ComponentModel;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    ///     This enum specifies filtering by state
    /// </summary>
    public enum FilterEnum
    {
        /// <summary>
        /// Blocked is shown to users as "Not Selected".
        /// </summary>
        All,

        Selected,

        [Description("Not Selected")]
        Blocked
    }
}
