/*
 * Shared base for TransportCustomer and TransportVendor: name and contact fields, a billing
 * address and custom fields on top of TransportEntryBase. BillingAddress is created with each
 * object and filled in place; CustomFields stays null until assigned.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DORSANO.Sync.Contracts.QuickBooks
{
    /// <summary>
    /// Shows Name, which is a property separate from CompanyName; neither is filled from the other
    /// here.
    /// </summary>
    [DebuggerDisplay("Name = {Name}")]
    public abstract class TransportCompanyBase : TransportEntryBase
    {
        public string CompanyName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Contact { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        [HashIgnore]
        public bool RequiresValidEmailAddressFormat { get; set; }

        public TransportAddress BillingAddress => this._billingAddress;

        public bool IsActive { get; set; }

        public string Name { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This is used when creating the object.")]
        public Dictionary<string, string> CustomFields { get; set; }

        private readonly TransportAddress _billingAddress = new TransportAddress();
    }
}
