/*
 * Describes a vendor with the same shape as CustomerModel: string identifiers, company name,
 * phone, email and an AddressModel.
 */
namespace DORSANO.Sync.Contracts
{
    public class VendorModel
    {
        public string Id { get; set; }
        public string ReferenceId { get; set; }
        public string CompanyName { get; set; }
        public AddressModel Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
