/*
 * Describes a customer with string identifiers, company name, phone and email, plus a nested
 * AddressModel.
 */
namespace DORSANO.Sync.Contracts
{
    public class CustomerModel
    {
        public string Id { get; set; }
        public string ReferenceId { get; set; }
        public string CompanyName { get; set; }
        public AddressModel Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
