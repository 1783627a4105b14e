/*
 * Holds a payment term's name and its client reference id.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class PaymentTerm
    {
        public string Name { get; set; }
        public string ClientReferenceId { get; set; }
    }
}
