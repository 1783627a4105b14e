using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Core.Services
{
	/// <summary>
	/// Provides utilities to split a large date range down into smaller chunks.
	/// </summary>
	public static class DateChunker
	{
		/// <summary>
		/// Gets the chunk size in days.
		/// </summary>
		/// <value>
		/// The chunk size in days.
		/// </value>
		public static int ChunkSizeDays
		{
			// Fixed at 100; each chunk spans up to this many days past its start, so a chunk
			// covers 101 calendar days when both ends are inclusive.
			get { return 100; }
		}

		/// <summary>
		/// Chunks a date range from the start date to the end date and invokes an action delegate for each.
		/// </summary>
		/// <param name="startDateTime">The start date time.</param>
		/// <param name="endDateTime">The end date time.</param>
		/// <param name="action">The action.</param>
		/// <exception cref="System.ArgumentNullException"><c>action</c> is <c>null</c>.</exception>
		public static void ChunkDates(DateTime startDateTime, DateTime endDateTime, Action<DateTime, DateTime> action)
		{
			action.RequireNotNull("action");

			// A reversed range collapses to a single chunk at the end date instead of looping
			// forever.
			if (startDateTime > endDateTime) startDateTime = endDateTime;

			var sdt = startDateTime;
			while (true)
			{
				// Example: start Jan 1, end May 1 gives Jan 1 to Apr 11, then Apr 12 to May 1.
				var edt = sdt.AddDays(ChunkSizeDays);
				if (edt > endDateTime)
				{
					edt = endDateTime;
				}

				action(sdt, edt);
				// Compares dates only, so a time-of-day difference on the last day still ends the
				// loop.
				if (edt.Date == endDateTime.Date) break;

				// The next chunk starts the day after, keeping each chunk's end exclusive of the
				// next start, but the time of day carries over from the previous end.
				sdt = edt.AddDays(1);
			}
		}
	}
}
