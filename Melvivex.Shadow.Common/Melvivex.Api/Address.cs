/*
 * Holds a postal address as settable strings: up to four street lines, then city, state or
 * province, postal code and country.
 */
namespace Melvivex.Api
{
    public class Address
    {
        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Line3 { get; set; }

        public string Line4 { get; set; }

        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }
}
