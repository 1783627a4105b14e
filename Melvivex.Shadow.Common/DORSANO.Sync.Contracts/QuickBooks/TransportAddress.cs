/*
 * Plain address with four free-form lines plus city, state or province, postal code and country;
 * every field is a string that starts null.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportAddress
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }
}
