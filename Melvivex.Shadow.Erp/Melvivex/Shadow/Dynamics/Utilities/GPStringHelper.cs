using System;
using System.Linq;

namespace Melvivex.Shadow.Dynamics.Utilities
{
    /// <summary>
    /// A set of string extesnions to standardize string formatting across the application.
    /// </summary>
    public static class GPStringHelper
    { 

        /// <summary>
        /// Formats the phone number.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string FormatPhoneNumber(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            // Only surrounding whitespace is removed; other separators are kept, so input already
            // containing dashes or spaces is not reformatted unless it happens to be 14
            // characters.
            var digits = input.Trim();
            if (digits.Length == 14)
            {
                
                // 14 Length would be 5555555555[ x]9999, [ x] represents extension issue GP app will not honor
                string first3 = digits.Substring(0, 3);
                string second3 = digits.Substring(3, 3);
                string third4 = digits.Substring(6, 4);

                // Example: "5551234567 x12" gives digits "555", "123", "4567" and extension "
                // x12", formatted as "555-123-4567 x x12".
                string extension = digits.Substring(10);

                int intExtn;
                // An all-digit extension that parses to zero is dropped; e.g. "55512345670000"
                // becomes "555-123-4567".
                if (Int32.TryParse(extension, out intExtn))
                {
                    if (intExtn == 0)
                    {
                        return string.Format("{0}-{1}-{2}", first3, second3, third4);    
                    }
                    
                }

                return string.Format("{0}-{1}-{2} x{3}", first3, second3, third4, extension);

            }
            return digits;
        }

        /// <summary>
        /// Splits the email address based on a split set
        /// </summary>
        /// <param name="textToParse">The text to parse.</param>
        /// <returns></returns>
        public static string SplitEmailAddress(this string textToParse)
        {
            if (string.IsNullOrEmpty(textToParse))
                return string.Empty;

            string newEmailAddress = textToParse.Split(new char[]{',', ';'}).First();

            return newEmailAddress;
        }

        /// <summary>
        /// Truncates the string to a specified length and replace the truncated to a trailing ellipsis.
        /// </summary>
        /// <param name="value">The value you want to truncate.</param>
        /// <param name="maxLength">Total length of characters to maintain before the truncate happens. This includes the characters used for the ellipsis if the string is longer than the maxLength.</param>
        /// <returns>Truncated string</returns>
        public static string TruncateWithEllipsis(this string value, int maxLength)
        {
            if (String.IsNullOrEmpty(value)) return string.Empty;

            if (value.Length <= maxLength) return value;

            // With no room for text, only part of the ellipsis is returned; a maxLength of 2 gives
            // "..". A negative maxLength throws here.
            if (maxLength <= 3) return "...".Substring(0, maxLength);

            // Example: a 10-character value with maxLength 8 keeps 5 characters and adds "...",
            // giving 8 in total.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength - 3) + "...";

        }

    }
}
