/*
 * Describes a check by optional account and address-book ids, an amount and a memo; any field may
 * be null.
 */
namespace Melvivex.Api
{
    using System;

    public class CheckResource : Resource
    {
        public Guid? AccountId { get; set; }

        public Guid? AddressBookId { get; set; }

        public decimal? Amount { get; set; }

        public string Memo { get; set; }
    }
}
