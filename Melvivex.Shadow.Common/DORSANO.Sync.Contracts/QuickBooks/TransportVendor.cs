/*
 * Vendor entry adding a print-on-check name and a blocked flag to the company fields.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportVendor : TransportCompanyBase
    {
        public string PrintOnCheckAs { get; set; }

        public bool IsBlocked { get; set; }
    }
}
