/*
 * Formats a DateTime as qbXML date or date-time text with the invariant culture, so separators and
 * digits never follow the user's locale.
 */
using System;
using System.Globalization;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    /// <summary>
    /// Date texts in the forms qbXML takes.
    /// </summary>
    public static class QuickBooksDateExtensions
    {
        public static string ToQuickBooksDate(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static string ToQuickBooksDateTimeFormat(this DateTime date)
        {
            // Uses a 24-hour clock and writes no time zone offset or fraction of a second.
            return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
