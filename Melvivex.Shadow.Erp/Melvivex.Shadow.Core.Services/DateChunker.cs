/*
 * Splits a date range into consecutive chunks of at most 100 days and calls the action once per
 * chunk, in order.
 */
using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Core.Services
{
    public static class DateChunker
    {
        public const int ChunkSizeDays = 100;

        public static void ChunkDates(DateTime startDateTime, DateTime endDateTime, Action<DateTime, DateTime> action)
        {
            action.RequireNotNull("action");

            // A reversed range collapses to one call with both bounds equal to the end.
            if (startDateTime > endDateTime)
            {
                startDateTime = endDateTime;
            }

            var chunkDelta = TimeSpan.FromDays(ChunkSizeDays);

            var requestStartDate = startDateTime;
            while (true)
            {
                var chunkEndDateTime = requestStartDate.Add(chunkDelta);
                if (chunkEndDateTime > endDateTime)
                {
                    chunkEndDateTime = endDateTime;
                }

                action(requestStartDate, chunkEndDateTime);

                // Only the dates are compared, so a time-of-day difference on the final day still
                // stops the loop.
                if (chunkEndDateTime.Date == endDateTime.Date)
                {
                    break;
                }

                // For a 150-day range from day 0, the calls cover days 0–100 and 101–150. Each
                // chunk starts one day after the previous chunk's end.
                requestStartDate = chunkEndDateTime.AddDays(1);
            }
        }
    }
}
