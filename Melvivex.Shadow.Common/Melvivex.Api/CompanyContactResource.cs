/*
 * Models a company contact with a name, phones, emails, addresses, people and relationship types,
 * and fills the ICompanyContact shape.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class CompanyContactResource : Resource, ICompanyContact
    {
        /// <summary>
        /// NotSpecified is zero, so default values read as unspecified; RelationshipTypes is a
        /// collection, so one contact can be both Customer and Vendor.
        /// </summary>
        public enum RelationshipType
        {
            NotSpecified = 0,
            Customer = 1,
            Vendor = 2,
        }

        public string Name { get; set; }

        public ICollection<NamedPhone> PhoneNumbers { get; set; }

        public ICollection<NamedEmail> Emails { get; set; }

        public ICollection<NamedAddress> Addresses { get; set; }

        public ICollection<RelationshipType> RelationshipTypes { get; set; }

        public ICollection<PersonContact> PersonContacts { get; set; }
    }
}
