/*
 * Holds a customer record whose identity is its nullable Id alone, so Equals and GetHashCode
 * ignore name, contact, address, phone and reference.
 */
using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Vp.DataModel
{
    public class MelvivexCustomer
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
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance with the same Id.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((MelvivexCustomer)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static MelvivexCustomer New
        {
            // Every instance from New carries Guid.Empty, so any two of them compare equal until a
            // real Id is set.
            get { return new MelvivexCustomer { Id = Guid.Empty }; }
        }

        public override string ToString()
        {
            // A null Id prints the same as Guid.Empty.
            return string.Format("Name:{0}, Id:{1}, ClientReferenceId:{2}", Name, Id.GetValueOrDefault(), ClientReferenceId);
        }

        protected bool Equals(MelvivexCustomer other)
        {
            other.RequireNotNull("other");
            return Id.Equals(other.Id);
        }
    }
}
