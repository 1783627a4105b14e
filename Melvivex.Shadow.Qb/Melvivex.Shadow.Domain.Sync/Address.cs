namespace Melvivex.Shadow.Domain.Sync
{
    /// <summary>
    /// Postal address fields; length limits are enforced by AddressDownValidator. All address
    /// fields are optional strings with no validation here.
    /// </summary>
    public class Address : EntityBase
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// Country has no length rule in AddressDownValidator.
        /// </summary>
        public string Country { get; set; }
    }
}
