/*
 * Records an amount applied against the item that RefId identifies.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class AppliedCredit
    {
        public string RefId { get; set; }
        public decimal AppliedAmount { get; set; }
    }
}
