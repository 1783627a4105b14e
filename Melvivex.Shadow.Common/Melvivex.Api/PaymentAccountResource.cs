/*
 * Describes a payment bank account: suffix, type, bank name, created and verified dates, a client
 * reference, signature count, and flags for verification, default use, locking, linking and ICL
 * enablement.
 */
namespace Melvivex.Api
{
    using System;

    public class PaymentAccountResource : Resource
    {
        public string AccountSuffix { get; set; }

        public string AccountType { get; set; }

        public string BankName { get; set; }

        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Every flag in this class is a nullable bool, so null is a third state a client can tell
        /// apart from false.
        /// </summary>
        public bool? IsAbaRoutingVerificationFailed { get; set; }

        public bool? IsActive { get; set; }

        public bool? IsDefaultForFees { get; set; }

        public bool? IsDefaultForPayment { get; set; }

        public bool? IsDefaultForReceipt { get; set; }

        public bool? IsEnabledForIcl { get; set; }

        public bool? IsLocked { get; set; }

        public bool? IsPendingAbaRoutingVerification { get; set; }

        public bool? IsPendingVerification { get; set; }

        public bool? IsReceiveOnly { get; set; }

        public bool? IsLinked { get; set; }

        public bool? IsUserActionToEnableIclRequired { get; set; }

        public bool? IsVerificationExpired { get; set; }

        public bool? IsVerified { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nullable, so an unknown signature count is not read as zero.
        /// </summary>
        public int? NumberRequiredSignatures { get; set; }

        public string ClientReferenceId { get; set; }

        public DateTime? VerifiedDate { get; set; }
    }
}
