using System.Linq;

using DORSANO.Sync.Contracts;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.DataInterface;

namespace Melvivex.Shadow.Core.Shadow.VPData
{
    /// <summary>   A vp vendor. </summary>
    public class VpVendor : IVpVendor, IVpPartner
    {
        /// <summary>
        /// Leaves every string null and IsFeeVendor false, for callers that fill properties
        /// themselves.
        /// </summary>
        public VpVendor()
        {            
        }

        /// <summary>
        /// Email and IsFeeVendor are not set from the model and keep their defaults.
        /// </summary>
        public VpVendor(VendorModel vpVendor)
        {
            vpVendor.RequireNotNull("vpVendor");

            Id = vpVendor.Id;
            // The model's ReferenceId becomes the ERP identifier.
            ErpId = vpVendor.ReferenceId;
            CompanyName = vpVendor.CompanyName;
            Phone = vpVendor.Phone;
            // Address must not be null; this line and the ones below dereference it.
            AddressLine = CombineAddresslines(vpVendor.Address);
            City = vpVendor.Address.City;
            State = vpVendor.Address.State;
            PostalCode = vpVendor.Address.PostalCode;
            Country = vpVendor.Address.Country;
        }

        /// <summary>   Gets the identifier. </summary>
        /// <value> The identifier. </value>
        public string Id { get; set; }

        /// <summary>   Gets the ERP identifier. </summary>
        /// <value> The ERP identifier. </value>
        public string ErpId { get; set; }

        /// <summary>   Gets the name of the company. </summary>
        /// <value> The name of the company. </value>
        public string CompanyName { get; set; }

        /// <summary>   Gets the telephone. </summary>
        /// <value> The telephone. </value>
        public string Phone { get; set; }

        /// <summary>   Gets the email. </summary>
        /// <value> The email. </value>
        public string Email { get; set; }

        /// <summary>   Gets the address line. </summary>
        /// <value> The address line. </value>
        public string AddressLine { get; set; }

        /// <summary>   Gets the city. </summary>
        /// <value> The city. </value>
        public string City { get; set; }

        /// <summary>   Gets the state. </summary>
        /// <value> The state. </value>
        public string State { get; set; }

        /// <summary>   Gets the post code. </summary>
        /// <value> The post code. </value>
        public string PostalCode { get; set; }

        /// <summary>   Gets the country. </summary>
        /// <value> The country. </value>
        public string Country { get; set; }

        /// <summary>   Gets the is fee vendor. </summary>
        /// <value> The is fee vendor. </value>
        public bool IsFeeVendor { get; set; }

        private static string CombineAddresslines(AddressModel address)
        {
            string[] lines = new string[] { address.Line1, address.Line2, address.Line3, address.Line4 };

            // Blank or null lines are dropped and the rest trimmed, then joined by two spaces. For
            // example, " 12 Main St ", null, "  ", "Suite 4" gives "12 Main St  Suite 4". If every
            // line is blank, the result is an empty string.
            return string.Join("  ", lines.Where(x => x != null && x.Trim().Length > 0)
                                                     .Select(x => x.Trim()));
        }
    }
}
