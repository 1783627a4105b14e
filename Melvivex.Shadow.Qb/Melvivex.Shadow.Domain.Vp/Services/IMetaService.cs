/*
 * Declares linking and unlinking vendors and customers by Guid to a client reference id, adding
 * vendors and customers, updating customers, and setting a bank account link.
 */
using System;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services {
    public interface IMetaService {
        void SetBankAccountLink(BankAccountLinkPayload payload);
        void LinkVendor(Guid melvivexVendorId, string clientReferenceId);
        void UnlinkVendor(Guid melvivexVendorId);
        void LinkCustomer(Guid melvivexCustomerId, string clientReferenceId);
        void UnlinkCustomer(Guid melvivexCustomerId);
        /// <summary>
        /// Returns only the new vendor's Guid, whereas AddCustomer returns a whole
        /// MelvivexCustomer.
        /// </summary>
        Guid AddVendor(Vendor vendor);
        MelvivexCustomer AddCustomer(MelvivexCustomer customer);
        void UpdateCustomer(MelvivexCustomer customer);
    }
}
