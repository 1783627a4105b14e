
/*
 * A vendor record from the ERP, all strings: identifier, name, four address lines, city, state or
 * province, postal code, country, phone and email.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public interface IErpVendor
    {
        string Id { get; set; }
        string Name { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string AddressLine4 { get; set; }
        string City { get; set; }
        string StateProvince { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        string PhoneNumber { get; set; }
        string EmailAddress { get; set; }
    }
}
