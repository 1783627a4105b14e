namespace Melvivex.Extensions
{
    /// <summary>
    /// Reads of strings that callers write as <c>value.IsEmpty()</c>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// True when the string is null or has no characters.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True when the string has at least one character.
        /// </summary>
        public static bool IsNotEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True when the string is null or has no characters.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
