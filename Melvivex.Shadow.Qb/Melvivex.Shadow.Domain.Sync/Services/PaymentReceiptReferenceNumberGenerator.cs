using System;
using System.Linq;
using System.Globalization;

namespace Melvivex.Shadow.Domain.Sync.Services
{
    using System.Diagnostics.CodeAnalysis;

    public static class PaymentReceiptReferenceNumberGenerator
    {
        private const string DateFormat = "yyyyMMdd";

        public static string GenerateReferenceNumber(DateTime date, decimal amount)
        {
            // The amount is written with two decimals and the point removed, so 15 March 2024 and
            // 12.50 give "202403151250". Both use the invariant culture, so the calendar is
            // the Gregorian one and the separator always a point.
            return string.Format("{0}{1}", date.ToString(DateFormat, CultureInfo.InvariantCulture), amount.ToString("F2", CultureInfo.InvariantCulture).Replace(".", string.Empty));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Scope = "member")]
        public static bool MatchesGeneratedPattern(string referenceNumber)
        {
            // The minimum length is 8 date digits plus 3 amount digits, such as "0.00", which
            // becomes "000".
            if ((referenceNumber ?? string.Empty).Length < DateFormat.Length + 3)
            {
                return false;
            }

            // Only ASCII digits are accepted, so a negative amount's minus sign makes a reference
            // fail to match.
            if (referenceNumber.Any(c => c < '0' || c > '9'))
            {
                return false;
            }

            DateTime parsedDate;
            // Only the date prefix is checked, and the amount digits are not parsed.
            if (DateTime.TryParseExact(referenceNumber.Substring(0, DateFormat.Length), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
            {
                return true;
            }

            return false;
        }
    }
}
