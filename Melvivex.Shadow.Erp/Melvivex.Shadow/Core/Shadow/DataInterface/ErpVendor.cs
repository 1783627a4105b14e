/*
 * Holds a vendor's id, name, four address lines, city, region, postal code, country, phone and
 * email, and serves as both IErpVendor and IErpPartner. All properties are plain settable strings
 * with no checks.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public class ErpVendor : IErpVendor, IErpPartner
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string AddressLine4 { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
    }
}
