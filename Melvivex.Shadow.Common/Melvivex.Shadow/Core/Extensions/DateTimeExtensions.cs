using System;

namespace Melvivex.Shadow.Core.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="DateTime"/> structure.
    /// </summary>
	public static class DateTimeExtensions
	{
		#region Public methods

        /// <summary>
        /// Subtracts a specified number of days from this instance.
        /// </summary>
        /// <param name="date">The date to operate on.</param>
        /// <param name="daysInPast">The number of days to subtract from the <see cref="DateTime"/>.</param>
        /// <returns>
        /// A <see cref="DateTime"/> containing the starting point date and time minus the given number
        /// of days.
        /// </returns>
		public static DateTime SubtractDays(this DateTime date, int daysInPast)
		{
			// A negative count moves the date forward; a result before DateTime.MinValue throws.
			return date.Subtract(new TimeSpan(daysInPast, 0, 0, 0));
		}
		#endregion
	}
}
