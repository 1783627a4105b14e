/*
 * Customer entry adding a parent key and an account number to the company fields.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportCustomer : TransportCompanyBase
    {
        public string ParentKey { get; set; }

        public string AccountNumber { get; set; }
    }
}
