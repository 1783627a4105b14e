/*
 * Uses 1 January 1900 both as the floor for SQL dates and as the marker for an unset date.
 */
using System;

namespace Melvivex.Shadow.Edge.Extensions
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime DateTimeNever = new DateTime(1900, 1, 1);

        public static DateTime GetSqlCompatibleDateTime(this DateTime date)
        {
            return date < DateTimeNever ? DateTimeNever : date;
        }

        public static bool IsDateFieldSpecified(this DateTime date)
        {
            // The time of day is dropped before comparing, so 1900-01-01 10:30 still counts as
            // unspecified.
            return !new DateTime(date.Year, date.Month, date.Day).Equals(DateTimeNever);
        }
    }
}
