/*
 * Payment-terms entry with a string Kind. The day counts are nullable ints, and DiscountPercentage
 * is a non-nullable decimal that reads 0 when unset.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportTerms : TransportEntryBase
    {
        public bool IsActive { get; set; }

        public string Kind { get; set; }

        public decimal DiscountPercentage { get; set; }

        public int? NetDueDays { get; set; }

        public int? DiscountDays { get; set; }

        public int? DayOfMonthDue { get; set; }

        public int? DiscountOnDayOfMonth { get; set; }

        public int? MinDaysToPay { get; set; }

        public string Name { get; set; }
    }
}
