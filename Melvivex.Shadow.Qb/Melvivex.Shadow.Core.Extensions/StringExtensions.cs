using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Melvivex.Shadow.Core.Extensions
{
    /// <summary>
    /// String helpers shared by the QuickBooks modules.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>
        /// Cuts the value to maxLength characters, the last three of them an ellipsis; null and
        /// short values are returned as they are.
        /// </summary>
        public static string TruncateWithEllipsis(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength) return value;

            return maxLength <= 3 ? "...".Substring(0, maxLength) : value.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// Keeps the end of the value: the ellipsis replaces the leading characters.
        /// </summary>
        public static string LeftTruncateWithEllipsis(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength) return value;

            return maxLength <= 3 ? "...".Substring(0, maxLength) : "..." + value.Substring(value.Length - (maxLength - 3));
        }

        /// <summary>
        /// Reads a QuickBooks amount, such as "125.50".
        /// </summary>
        public static decimal ToDecimal(this string value)
        {
            return decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static bool IsValidEmail(this string value)
        {
            return !string.IsNullOrWhiteSpace(value) && EmailPattern.IsMatch(value.Trim());
        }

        /// <summary>
        /// The first valid address of a list separated by commas or semicolons; null when there is
        /// none.
        /// </summary>
        public static string ParseValidEmail(this string value)
        {
            return value?.Split(',', ';').Select(e => e.Trim()).FirstOrDefault(IsValidEmail);
        }

        /// <summary>
        /// Formats the value with the invariant culture.
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// The value without the characters a file name may not hold.
        /// </summary>
        public static string RemoveIllegalFileNameChars(this string value)
        {
            var illegal = System.IO.Path.GetInvalidFileNameChars();
            return new string(value.Where(c => !illegal.Contains(c)).ToArray());
        }

        /// <summary>
        /// The message with another line added, as alert messages are shown one per line; an
        /// empty message becomes just the new line.
        /// </summary>
        public static string Append(this string value, string line)
        {
            return string.IsNullOrEmpty(value) ? line : value + Environment.NewLine + line;
        }
    }
}
