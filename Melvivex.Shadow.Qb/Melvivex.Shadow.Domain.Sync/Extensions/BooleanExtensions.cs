namespace Melvivex.Shadow.Domain.Sync.Extensions
{
    public static class BooleanExtensions
    {
        /// <summary>
        /// The lower-case text QuickBooks takes for a boolean.
        /// </summary>
        public static string ToQbString(this bool value)
        {
            return value ? "true" : "false";
        }
    }
}
