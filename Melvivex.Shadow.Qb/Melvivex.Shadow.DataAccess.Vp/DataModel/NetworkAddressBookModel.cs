/*
 * Plain data shapes for an address book entry, which can hold a company and a contact; the company
 * can hold its own contact, a relationship kind and a connection state. The classes hold no logic.
 * Every identifier is a nullable Guid, so a record that has not been saved or is not known can
 * leave them unset.
 */
using System;

namespace Melvivex.Shadow.DataAccess.Vp.DataModel
{
    public class NetworkAddressBookModel
    {
        public Guid? AddressBookId { get; set; }
        public CompanyModel Company { get; set; }
        public ContactModel Contact { get; set; }
        public string ClientReferenceId { get; set; }
    }

    public class ContactModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }

    public class CompanyModel
    {
        /// <summary>
        /// The explicit numbers keep stored or serialized values stable even if the members are
        /// reordered.
        /// </summary>
        public enum RelationshipStatus
        {
            Unconnected = 0,
            Connecting = 1,
            Connected = 2
        }

        public enum RelationshipType
        {
            Network = 0,
            Customer = 1,
            Vendor = 2
        }

        public Guid? CompanyId { get; set; }
        public Guid? AddressBookId { get; set; }
        public Guid? ConnectionRequestId { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// If left unset, Relationship defaults to Network and Status defaults to Unconnected,
        /// because both are the zero members of their enums.
        /// </summary>
        public RelationshipType Relationship { get; set; }
        public RelationshipStatus Status { get; set; }
        public ContactModel Contact { get; set; }
    }
}
