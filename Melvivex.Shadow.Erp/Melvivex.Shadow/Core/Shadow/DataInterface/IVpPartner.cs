/*
 * Ten read-write strings for a partner, carrying both Id and ErpId; its single AddressLine differs
 * from IErpPartner's four lines.
 */
namespace Melvivex.Shadow.Core.Shadow.DataInterface
{
    public interface IVpPartner
    {
        string Id { get; set; }
        string ErpId { get; set; }
        string CompanyName { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        string AddressLine { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
    }
}
