/*
 * Holds a vendor record with the customer model's shape and Id-only equality, and two vendors with
 * null Ids compare equal and hash alike.
 */
using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public class Vendor
    {
        public string Name { get; set; }

        public Contact Contact { get; set; }

        public Address Address { get; set; }

        public Guid? Id { get; set; }

        public string Phone { get; set; }

        public string ClientReferenceId { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact runtime type must match, so a derived instance never equals a Vendor.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((Vendor)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        protected bool Equals(Vendor other)
        {
            other.RequireNotNull("other");
            return Id.Equals(other.Id);
        }

        public static Vendor New
        {
            // Every instance from New carries Guid.Empty and so equals any other new vendor.
            get {return new Vendor{Id = Guid.Empty};}
        }
    }
}
