/*
 * Holds a postal address as up to four free-text lines plus city, state, postal code and country,
 * all plain strings.
 */
namespace DORSANO.Sync.Contracts
{
    public class AddressModel
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }
}
